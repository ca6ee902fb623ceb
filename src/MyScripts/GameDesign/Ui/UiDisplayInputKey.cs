/*
 * Switches an input prompt between its keyboard and gamepad icon/text pairs and writes the key
 * label for one chosen action. It refreshes on enable with the current platform, then follows
 * GamepadPlatformSetter's platform-change event until disabled. Every UI reference is
 * null-checked, so a prompt may wire only some of them.
 */
using MyScripts.GameCore;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public class UiDisplayInputKey : JokerBehaviour
    {
        [Header("Keyboard")]
        [SerializeField] private Image _mainIconImg;
        [SerializeField] private TextMeshProUGUI _uiText;
        [Header("Gamepad")]
        [SerializeField] private Image _gamepadIconImg;
        [SerializeField] private TextMeshProUGUI _uiGamepadText;
        [Header("Consoles")]
        [SerializeField] private ShowControlsInfo dynamicHint;
        [Header("Interaction")]
        [SerializeField] private bool _showInteraction;
        [SerializeField] private bool _showRebase;
        [SerializeField] private bool _showRotate;
        [SerializeField] private bool _showBuild;

        private void OnEnable()
        {
            // Applies the current platform right away instead of waiting for the next change
            // event.
            DisplayInputKey(GamepadPlatformSetter.SettedPlatformByKey);
            GamepadPlatformSetter.OnGamepadPlatformChanged += DisplayInputKey;
        }

        private void OnDisable()
        {
            // Unsubscribing keeps the static event from calling into a disabled or destroyed
            // prompt and avoids duplicate handlers on re-enable.
            GamepadPlatformSetter.OnGamepadPlatformChanged -= DisplayInputKey;
        }

        private void DisplayInputKey(Platform platform)
        {
            dynamicHint?.gameObject.SetActive(false);
            
            TextMeshProUGUI textToUse = null;
            // Any platform other than Keyboard is treated as a gamepad.
            if (platform == Platform.Keyboard)
            {
                if (_mainIconImg != null)
                {
                    _mainIconImg.gameObject.SetActive(true);
                }

                if (_uiText != null)
                {
                    _uiText.gameObject.SetActive(true);
                }

                if (_gamepadIconImg != null)
                {
                    _gamepadIconImg.gameObject.SetActive(false);
                }

                if (_uiGamepadText != null)
                {
                    _uiGamepadText.gameObject.SetActive(false);
                }

                textToUse = _uiText;
            }
            else
            {
                if (_mainIconImg != null)
                {
                    _mainIconImg.gameObject.SetActive(false);
                }

                if (_uiText != null)
                {
                    _uiText.gameObject.SetActive(false);
                }

                if (_gamepadIconImg != null)
                {
                    _gamepadIconImg.gameObject.SetActive(true);
                }

                if (_uiGamepadText != null)
                {
                    _uiGamepadText.gameObject.SetActive(true);
                }

                textToUse = _uiGamepadText;
            }

            // Only the visible set's text is written; the hidden set keeps its old label until its
            // platform becomes active.
            if (textToUse != null)
            {
                if (_showInteraction)
                {
                    textToUse.text = GetKeyNameSprite_Interaction;
                    return;
                }

                if (_showRebase)
                {
                    textToUse.text = GetKeyNameSprite_Rebase;
                    return;
                }

                if(_showRotate)
                {
                    textToUse.text = GetKeyNameSprite_Rotate;
                    return;
                }
                
                if (_showBuild)
                {
                    textToUse.text = GetKeyNameSprite_Build;
                }
            }
        }

        private void SetConsoleHint()
        {
            // Hides all four keyboard and gamepad elements, so only the console hint remains
            // visible.
            dynamicHint?.gameObject.SetActive(true);
            
            if (_mainIconImg != null)
            {
                _mainIconImg.gameObject.SetActive(false);
            }

            if (_uiText != null)
            {
                _uiText.gameObject.SetActive(false);
            }

            if (_gamepadIconImg != null)
            {
                _gamepadIconImg.gameObject.SetActive(false);
            }

            if (_uiGamepadText != null)
            {
                _uiGamepadText.gameObject.SetActive(false);
            }
        }
    }
}
