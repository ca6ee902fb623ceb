using System;
using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// The graphics options as the options menu sets them: each one is the index of the choice made
    /// (resolution in Screen.resolutions, 0/1 toggles, quality level ...), plus the camera field of view.
    /// </summary>
    [Serializable]
    public class GraphicsData
    {
        [Header("======== GRAPHICS OPTIONS")]
        [Tooltip("Index in Screen.resolutions.")]
        public int resolution;
        [Tooltip("1 = full screen, 0 = windowed.")]
        public int fullScreen = 1;
        [Tooltip("Quality level (QualitySettings).")]
        public int overall = 3;
        [Tooltip("1 = ambient occlusion on, 0 = off.")]
        public int ambientOcclusion = 1;
        [Tooltip("Anti-aliasing level; the samples used are this times 4.")]
        public int antiAliasing = 2;
        [Tooltip("VSync count (0 = off).")]
        public int vSync;
        [Tooltip("0 = unlimited, 1 = 30, 2 = 60, 3 = 120 frames per second.")]
        public int FpsLimit;
        [Tooltip("Camera field of view, in degrees.")]
        public float Fov = 45f;
    }
}
