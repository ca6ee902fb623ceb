using System;
using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// The gameplay options of the options menu. Each is an int as the menu steps it: 1 = on, 0 = off,
    /// except HourFormat (1 = am/pm, 0 = 24h) and OnlineRegion (0 = all regions, else the region's index).
    /// </summary>
    [Serializable]
    public class GameSettingsData
    {
        [Header("======== GAMEPLAY OPTIONS")]
        [Tooltip("Show the XP gained as a message (1 = on).")]
        public int ShowXp = 1;
        [Tooltip("Drag items automatically (1 = on).")]
        public int AutoItemDrag = 1;
        [Tooltip("1 = am/pm, 0 = 24h.")]
        public int HourFormat;
        [Tooltip("0 = all regions, else the index of the online region.")]
        public int OnlineRegion;
        [Tooltip("Save the game automatically (1 = on).")]
        public int AutoSave = 1;
        [Tooltip("Show the tutorial in a new game (1 = on).")]
        public int TutorialEnabled = 1;
        [Tooltip("Use the legacy vehicle controls (1 = on).")]
        public int VehicleControlLegacy;
        [Tooltip("Invert the mouse scroll wheel (1 = on).")]
        public int InvertScroll;
    }
}
