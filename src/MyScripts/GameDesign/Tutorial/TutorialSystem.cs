using System.Collections.Generic;
using MyScripts.GameCore;
using TMPro;
using UnityEngine;

namespace MyScripts.GameDesign.Tutorial
{
    /// <summary>
    /// Tutorial tips by id: opens a tip window with the tip's text and remembers (in PlayerPrefs)
    /// which tips were shown, so onlyOnce tips do not show again. The window's close button calls
    /// CloseTutorial.
    /// </summary>
    public class TutorialSystem : JokerBehaviour
    {
        #region Static Inicialization
        public static TutorialSystem Instance { get; private set; }
        #endregion

        #region UI
        [Header("======== TUTORIAL TIPS")]
        [Tooltip("The tip window.")]
        [SerializeField] private GameObject _tipWindow;
        [Tooltip("Text of the tip, localized from 'tutorialTip_' + id.")]
        [SerializeField] private TextMeshProUGUI _tipText;
        #endregion

        private const string DonePrefsKey = "tutorialTipsDone";
        private readonly HashSet<int> _tipsDone = new HashSet<int>();

        private void Awake()
        {
            Instance = this;
            foreach (string id in PlayerPrefs.GetString(DonePrefsKey, "").Split(','))
            {
                if (int.TryParse(id, out int tipId)) _tipsDone.Add(tipId);
            }
        }

        public bool CheckIfTutorialIsDone(int tipId) => _tipsDone.Contains(tipId);

        public void OpenTutorial(int tipId, bool onlyOnce = false)
        {
            if (onlyOnce && CheckIfTutorialIsDone(tipId)) return;

            _tipText.text = Language_GetTextById("tutorialTip_" + tipId);
            _tipWindow.SetActive(true);

            if (_tipsDone.Add(tipId))
            {
                PlayerPrefs.SetString(DonePrefsKey, string.Join(",", _tipsDone));
                PlayerPrefs.Save();
            }
        }

        public void CloseTutorial()
        {
            _tipWindow.SetActive(false);
        }
    }
}
