using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// Controls of the options window's audio page: one slider per volume.
    /// </summary>
    [Serializable]
    public class UiAudioOptionsData
    {
        public Slider audioVolumeOverall;
        public Slider audioVolumeMusic;
        public Slider audioVolumeSfx;
    }

    /// <summary>
    /// Controls of the options window's graphics page: each setting's chosen value and the text that shows it.
    /// </summary>
    [Serializable]
    public class UiGraphicsOptionsData
    {
        public int resolutionValue;
        public TextMeshProUGUI resolutionText;
        public int fulLScreenValue;
        public TextMeshProUGUI fullScreenText;
        public int overallValue;
        public TextMeshProUGUI overallText;
        public int aoValue;
        public TextMeshProUGUI aoText;
        public int aaValue;
        public TextMeshProUGUI aaText;
        public int vSyncValue;
        public TextMeshProUGUI vSyncText;
        public int fpsLimitValue;
        public TextMeshProUGUI fpsLimitText;
        public float fovValue;
        public Slider fovSlider;
        public TextMeshProUGUI fovText;
    }

    /// <summary>
    /// Controls of the options window's gameplay page: each setting's chosen value (1 = on) and the text that shows it.
    /// </summary>
    [Serializable]
    public class UiGameplayOptionsData
    {
        public int ShowXpValue;
        public TextMeshProUGUI showXp;
        public int AutoItemDragValue;
        public TextMeshProUGUI autoItemDrag;
        public int HourFormatValue;
        public TextMeshProUGUI hourFormat;
        public int OnlineRegionValue;
        public TextMeshProUGUI onlineRegion;
        public int OnlineRegionValue2;
        public TextMeshProUGUI onlineRegion2;
        public int AutoSaveValue;
        public TextMeshProUGUI autoSave;
        public int TutorialEnabledValue;
        public TextMeshProUGUI tutorialEnabled;
        public int VehicleControlValue;
        public TextMeshProUGUI vehicleControl;
        public int InvertScrollValue;
        public TextMeshProUGUI _invertScroll;
    }

    /// <summary>
    /// Controls of the options window's language page: one toggle per language, in the language order.
    /// </summary>
    [Serializable]
    public class UiLanguageOptionsData
    {
        public Toggle[] languagesToggle;
    }
}
