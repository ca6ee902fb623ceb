using System;
using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// One window of the main menu: its root, its sub windows (pages) and, for the options window,
    /// the audio, graphics, gameplay and language controls.
    /// </summary>
    [Serializable]
    public class MainMenuData
    {
        [Header("======== WINDOW")]
        [Tooltip("Root object of this menu window.")]
        public GameObject mainWindow;
        [Tooltip("Pages of this window, shown one at a time.")]
        public GameObject[] subWindows;

        [Header("======== OPTIONS (options window only)")]
        public UiAudioOptionsData audioOptions;
        public UiGraphicsOptionsData graphicsOptions;
        public UiGameplayOptionsData gameplayOptions;
        public UiLanguageOptionsData languageOptions;
    }
}
