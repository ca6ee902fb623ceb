/*
 * Inspector data for one place of the world: the sub scene to load, its terrains, player spawn
 * points with the ambient of each, day and night soundtracks, and whether boats can sail there and
 * what it costs in fuel and boat damage.
 */
using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A place of the world (a map): its scene, terrains, spawn points and sailing costs.
    /// </summary>
    [Serializable]
    public class PlayerSpawnPointData
    {
        [Tooltip("Which point of the world this is (the array order SHOULD follow it).")]
        public WorldScenesAndPoints WorldScenePoint;

        [Tooltip("Sub scene to load for it.")]
        public string SceneName;

        [Tooltip("Localization ID of the place name.")]
        public string PoiName;

        [Tooltip("Terrains to turn on when the player is here.")]
        public GameObject[] Terrains;

        [Tooltip("Spawn points of the player.")]
        public Transform[] SpawnPointsTransform;

        /// <summary>
        /// Entry i applies to SpawnPointsTransform[i], so both arrays must be kept the same length
        /// and in the same order.
        /// </summary>
        [Tooltip("Ambient of each spawn point (same length as the spawn points).")]
        public SceneAmbientType[] SpawnSceneAmbientType;

        [Header("======== MUSIC")]
        [Tooltip("Soundtrack here by day.")]
        public AudioClip SoundTrackDay;

        [Tooltip("Soundtrack here by night.")]
        public AudioClip SoundTrackNight;

        [Header("======== SAILING")]
        [Tooltip("Boats can sail here.")]
        public bool BoatSailAvailable;

        [Tooltip("Name of the scene object where the player's boat is placed on arrival.")]
        public string BoatToRePosition;

        [Tooltip("Fuel used to sail here.")]
        public float TravelFuelCosts;

        [Tooltip("Damage the boat takes sailing here.")]
        public float TravelAttrition;
    }
}
