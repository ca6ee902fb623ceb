using System;
using UnityEngine;
using UnityEngine.Audio;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// The three game volumes, in decibels as the mixer takes them (0 is full volume, -80 is silent),
    /// and the mixer whose "masterVol", "musicVol" and "sfxVol" parameters CoreManager writes them to.
    /// </summary>
    [Serializable]
    public class AudioData
    {
        [Header("======== AUDIO MIXER")]
        [Tooltip("The mixer that exposes the masterVol, musicVol and sfxVol parameters.")]
        public AudioMixer audioMixer;

        [Header("======== VOLUMES (dB)")]
        [Tooltip("Overall volume, in decibels.")]
        public float audioOverallVolume;
        [Tooltip("Music volume, in decibels.")]
        public float audioMusicVolume;
        [Tooltip("Sound effects volume, in decibels.")]
        public float audioSfxVolume;
    }
}
