// The tourists' scene parts: the boat with its route, the pier point where tourists step off and the first place they
// walk to, the beach places, and the tourist prefabs' skin and shirt textures.
using MyScripts.GameDesign.Tourists;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>
        /// Builds the tourists' boat, pier points and beach places under the TouristManager's own
        /// object, then hands each to the manager through Wire.Set by field name.
        /// </summary>
        private static void BuildTourists(TouristManager tourists)
        {
            // The boat and the beach places are parented here; the pier and first-destination
            // points are made by Point and stay at the scene root.
            Transform parent = tourists.transform;
            Wire.Set(tourists, "maxNumberOfTourists", 8);
            Wire.Set(tourists, "playerIslandHomePosition", Point("TouristsPier", new Vector3(0f, 0f, -3f)));
            Wire.Set(tourists, "playerIslandFirstDestination", Point("TouristsFirstDestination", new Vector3(6f, 0f, 8f)));
            // The AudioSource is added with the object, before TouristBoat, so it is already there
            // when the boat component is added.
            var boat = new GameObject("TouristBoat", typeof(AudioSource)).AddComponent<TouristBoat>();
            boat.transform.SetParent(parent, false);
            // The boat starts at z = -40, the same spot as the BoatAtSea waypoint.
            boat.transform.position = new Vector3(0f, 0f, -40f);
            // The beach waypoint at z = -6 stops three units short of the TouristsPier point at z
            // = -3.
            Wire.Set(boat, "waypointsToBeach", new[] { Point("BoatAtBeach", new Vector3(0f, 0f, -6f)) });
            Wire.Set(boat, "waypointsToHome", new[] { Point("BoatAtSea", new Vector3(0f, 0f, -40f)) });
            Wire.Set(tourists, "touristBoats", new[] { Placeholders.Fill(boat) });
            // Four places in a row along z = 4, two units apart: x = 4, 6, 8 and 10 for i = 0 to
            // 3.
            var places = new TouristBeachPlace[4];
            for (int i = 0; i < places.Length; i++)
            {
                places[i] = new GameObject("BeachPlace" + i).AddComponent<TouristBeachPlace>();
                places[i].transform.SetParent(parent, false);
                places[i].transform.position = new Vector3(4f + 2f * i, 0f, 4f);
                Placeholders.Fill(places[i]);
            }
            Wire.Set(tourists, "_beachPlacesAtIsland01", places);
            // The second island gets an empty array, not null.
            Wire.Set(tourists, "_beachPlacesAtIsland02", new TouristBeachPlace[0]);
        }

        /// <summary>The textures a tourist's look is picked from.</summary>
        private static void DressTourist(TouristController tourist)
        {
            // Each look list holds a single 1×1 texture, so any pick from it returns that texture.
            Wire.Set(tourist, "randomSkins", new Texture[] { new Texture2D(1, 1) });
            Wire.Set(tourist, "randomShirts", new Texture[] { new Texture2D(1, 1) });
            Wire.Set(tourist, "_randomShirtsWinter", new Texture[] { new Texture2D(1, 1) });
            Wire.Set(tourist, "randomHair", new Texture[] { new Texture2D(1, 1) });
            Wire.Set(tourist, "maxVelocity", 3f);
        }
    }
}
