/*
 * The pieces of the help message window that UiHelpMsgWindow moves, sizes and writes to.
 */
using System;
using TMPro;
using UnityEngine;

namespace MyScripts.Utilities
{
    [Serializable]
    public class UiHelperMsgWindowData
    {
        [Header("======== HELP WINDOW")]
        [Tooltip("The window object, shown while a message is up.")]
        public GameObject uiWindow;
        [Tooltip("The window's rect, sized and placed near the mouse.")]
        public RectTransform uiRect;
        [Tooltip("The text line that holds the message.")]
        public TextMeshProUGUI uiText;
    }
}
