/*
 * Shows a tooltip window that follows the mouse while it is active and resizes it from the length
 * of its text. ShowUiTextByLangCode turns the window on and writes the text. Update then sizes and
 * places it every frame until CloseUiText hides it, and Start makes sure it begins hidden. Size
 * and position are recomputed from scratch each frame, so a text change while shown takes effect
 * on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rewired;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Minigames;
using MyScripts.GameDesign.PlayerAll;
using MyScripts.GameDesign.NpcSystem;
using MyScripts.GameDesign.Animation;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GamePlay;
using MyScripts.GameVisual;
using MyScripts.Utilities;
using MyScripts.Platforms;
using MyScripts.PersonalDiary;
using MyScripts.Audio;

namespace MyScripts.Utilities
{
    /// <summary>
    /// This window shows up when the player mouses over an UI that has a helper message.
    /// All UI messages are sotred in the UiRepository script. A UiInputModule writes the
    /// message on the UI text line, indicating this script to write it and move this window
    /// under the player mouse position.
    /// </summary>
    public class UiHelpMsgWindow : MonoBehaviour
    {
        [Tooltip("Size multiplier based on text characters. The higher, the bigger UI will auto size.")]
        [SerializeField] private float uiSizeMultiplier = 5.0f;
        [Tooltip("Position that the window will show away from mouse.")]
        [SerializeField] private float uiMouseOffSet = 2.0f;
        [Tooltip("Base height for the window. It will increase x2 every time it surpass the desired width.")]
        [SerializeField] private float uiBaseHeight = 100.0f;
        [Tooltip("Ui Window to show when the player mouse over a Ui that has a description.")]
        [SerializeField] private UiHelperMsgWindowData uiHelperMessage;

        /// <summary>
        /// Half the screen size, used to pick which side of the cursor the window opens on. It is
        /// refreshed each frame, so resolution changes are followed.
        /// </summary>
        private float screenHalfX, screenHalfY;
        /// <summary>
        /// Starts each frame as the raw mouse position and is then replaced by the offset position
        /// written to the rect.
        /// </summary>
        private Vector3 fixedHelpWindowPos; // to fix always under mouse, no matter if there are child gameobjects inside the helper window
        private Vector2 uiWindowSize;

        private void Start()
        {
            uiHelperMessage.uiWindow.SetActive(false);
        }

        private void Update()
        {
            Handle_UiHelperMsg();
        }

        /// <summary>
        /// Handles Ui text message system and moves the window near the mouse position.
        /// </summary>
        private void Handle_UiHelperMsg()
        {
            // Nothing is computed while the window is hidden.
            if (!uiHelperMessage.uiWindow.activeSelf)
            {
                return;
            }

            // always move message on top of the mouse while it is visible
            fixedHelpWindowPos = Input.mousePosition;

            screenHalfX = Screen.width / 2;
            screenHalfY = Screen.height / 2;

            // Width grows with character count and is clamped to 400 to 800. For example, 200
            // characters at the default multiplier of 5 give 1000, cut to 800, while 50 characters
            // give 250, raised to 400.
            float newSizeX = uiHelperMessage.uiText.text.Length * uiSizeMultiplier;
            float newSizeY = uiBaseHeight;
            // Height steps by text length: over 120 characters doubles the base, over 250 triples
            // it, and over 400 quadruples it. So 200 characters with the default base of 100 give
            // a height of 200.
            if (uiHelperMessage.uiText.text.Length > 400)
            {
                newSizeY *= 4f;
            }
            else if (uiHelperMessage.uiText.text.Length > 250)
            {
                newSizeY *= 3f;
            }
            else if (uiHelperMessage.uiText.text.Length > 120)
            {
                newSizeY *= 2f;
            }

            if (newSizeX < 400f)
            {
                newSizeX = 400f;
            }
            if (newSizeX > 800f)
            {
                newSizeX = 800f;
            }
            uiWindowSize = new Vector2(newSizeX, newSizeY);

            uiHelperMessage.uiRect.sizeDelta = uiWindowSize;

            float newPosX, newPosY;
            // The window is pushed toward the screen centre: past the middle it moves left or
            // down, otherwise right or up, by its size divided by uiMouseOffSet. With the mouse at
            // x 1500 on a 1920-wide screen, width 800 and offset 2, x becomes 1100.
            if (Input.mousePosition.x > screenHalfX)
            {
                newPosX = fixedHelpWindowPos.x - uiHelperMessage.uiRect.sizeDelta.x / uiMouseOffSet;
            }
            else
            {
                newPosX = fixedHelpWindowPos.x +uiHelperMessage.uiRect.sizeDelta.x / uiMouseOffSet;
            }

            if (Input.mousePosition.y > screenHalfY)
            {
                newPosY = fixedHelpWindowPos.y - uiHelperMessage.uiRect.sizeDelta.y / uiMouseOffSet;
            }
            else
            {
                newPosY = fixedHelpWindowPos.y + uiHelperMessage.uiRect.sizeDelta.y / uiMouseOffSet;
            }
            fixedHelpWindowPos = new Vector3(newPosX, newPosY, fixedHelpWindowPos.z);

            uiHelperMessage.uiRect.position = fixedHelpWindowPos;
        }

        public void ShowUiTextByLangCode(string txtCode)
        {
            // The string is written to the text exactly as given, with no lookup.
            uiHelperMessage.uiWindow.SetActive(true);
            uiHelperMessage.uiText.text = txtCode;
        }

        public void CloseUiText()
        {
            uiHelperMessage.uiWindow.SetActive(false);
            uiHelperMessage.uiText.text = "";
        }
    }
}
