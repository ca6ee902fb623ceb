/*
 * Pairs a sub-menu content window with its button. EnableMenu shows the window and selects the
 * button, which unselects the rest of its group; DisableMenu only hides the window and leaves the
 * button looking selected.
 */
using System;
using UnityEngine;

namespace MyScripts.GameDesign.Ui
{
    [Serializable]
    public class UiCreationData
    {
        [Header("======== SUB MENU OPTIONS")]
        [Tooltip("All buttons for content inside.")]
        [SerializeField]
        GameObject uiContentWindow;

        [SerializeField] UiButtonAnimator uiButtonAnimator;
        public GameObject GetUiContentWindow => uiContentWindow;
        public UiButtonAnimator GetUiButtonAnimator => uiButtonAnimator;

        public void EnableMenu()
        {
            uiContentWindow.SetActive(true);
            uiButtonAnimator.UiSelect();
        }

        public void DisableMenu()
        {
            uiContentWindow.SetActive(false);
        }
    }
}
