/*
 * Scrolls every listed scrollbar that is active in the hierarchy by the mouse wheel value on each
 * frame the wheel moves. Inactive scrollbars are left alone, so one array can hold bars from
 * several menus.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using MyScripts.GameCore;
using MyScripts.Utilities;

namespace MyScripts.Utilities
{
    /// <summary>
    /// This little script will allow to fire events with the mouse scroll wheel.
    /// </summary>
    public class UiMouseScrollWheel : JokerBehaviour
    {
        [Header("======== SCROLLS for MOUSE")]
        [Tooltip("Add here all scrollbars so we can change them with mouse scroll")]
        [SerializeField] private Scrollbar[] _uiScrollBars;

        private void Update()
        {
            // KeyScrollWheel comes from JokerBehaviour; zero means the wheel did not move this
            // frame.
            if (KeyScrollWheel != 0f)
            {
                ChangeAllScrolls(KeyScrollWheel);
            }
        }

        /// <summary>
        /// Change all activated ScrollBars with a Up or Down value.
        /// </summary>
        private void ChangeAllScrolls(float scrollValue)
        {
            for (int i = 0; i < _uiScrollBars.Length; i++)
            {
                if (_uiScrollBars[i].gameObject.activeInHierarchy)
                {
                    // The raw wheel value is added and the result kept within 0 to 1: 0.95 plus
                    // 0.1 gives 1.05, which is stored as 1.
                    _uiScrollBars[i].value += scrollValue;
                    if (_uiScrollBars[i].value < 0f)
                    {
                        _uiScrollBars[i].value = 0f;
                    }
                    if (_uiScrollBars[i].value > 1f)
                    {
                        _uiScrollBars[i].value = 1f;
                    }
                }
            }
        }
    }

}
