// The park's content: the ticket booth where tourists buy their tickets and the ride they take then, each built in build
// mode from the park menu (the park DLC's creations), with the spot in front where tourists wait and one hue per colour
// option of the HUD's park window.
using System.Collections.Generic;
using System.Linq;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Park;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>Prefab ids of the ticket booth and the ride; id 12 is the vacancy house's.</summary>
        public const int ParkTicketBoothProp = 13, ParkRideProp = 14;

        /// <summary>The booth and the ride, at their ids after the vacancy house.</summary>
        private static GameObject[] ParkProps() => new[]
        {
            Prop("parkTicketBooth", ParkTicketBoothProp, InteractionType.Park_Shop, typeof(PropComponentPark), c => ParkAttraction(c, ParkAttractionId.TicketBooth)),
            Prop("parkRide", ParkRideProp, InteractionType.Park_Attraction, typeof(PropComponentPark), c => ParkAttraction(c, ParkAttractionId.Carousel))
        };

        private static void ParkAttraction(Component park, ParkAttractionId id)
        {
            Wire.Set(park, "_parkAttractionId", id);
            Wire.Set(park, "_colorsAvailable", new[] { 0f, 0.25f, 0.5f, 0.75f });
            Wire.Set(park, "_colorsAvailableForUi", new[] { Color.green, Color.red, Color.white, Color.gray });
            var destination = new GameObject("TouristDestination").transform;
            destination.SetParent(park.transform, false);
            destination.localPosition = new Vector3(0f, 0f, 2f);
            Wire.Set(park, "_touristDestination", destination);
        }

        private static IEnumerable<CreationData> ParkCreations()
        {
            yield return Wire.Set(Creation("parkTicketBooth", ParkTicketBoothProp, CreationMainType.Park, 50, 0), "isParkDlc", true);
            yield return Wire.Set(Creation("parkRide", ParkRideProp, CreationMainType.Park, 80, 0), "isParkDlc", true);
        }
    }
}
