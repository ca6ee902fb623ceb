/*
 * Runs a single on-screen keyboard that edits a TMP input field for other UI. ShowVirtualKeyboard
 * opens the window with starting text, a character limit and a callback. Key presses then append
 * or delete characters. FinishTextInput returns the edited text with true, and CancelTextInput
 * returns the starting text with false; either way HideVirtualKeyboard then clears all state.
 * Focus moves between the first key and the input field whenever gamepad use changes.
 */
using System;
using MyScripts.GameCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MyScripts.Utilities;


namespace MyScripts.GameDesign.Ui
{
    public class UiVirtualKeyboard : JokerBehaviour
    {
        /// <summary>
        /// Only the first instance to wake is kept, and callers reach the keyboard through this
        /// property.
        /// </summary>
        public static UiVirtualKeyboard Instance { get; private set; }
    
        [Header("======== SETUP")]
        [SerializeField] private TMP_InputField _keyboardInputField;
        [SerializeField] private GameObject _mainKeyboardWindow;
        [Tooltip("Use this in case virtual keyboard is being used.")]
        [SerializeField] private TextMeshProUGUI _uiTextForUpperLabel;
        [SerializeField] private Button _firstKeyToFocus;

        /// <summary>
        /// Toggled by the case key. It affects only characters entered through PressedVirtualKey,
        /// not text typed into the field directly.
        /// </summary>
        [SerializeField, ReadOnly] private bool _useUppercaseForTexts;
        [SerializeField, ReadOnly] private bool[] _firstClicksToCleanText;
        
        /// <summary>
        /// Text at opening, returned unchanged on cancel.
        /// </summary>
        private string _originalText;
        /// <summary>
        /// Receives the final text with true on finish, or the opening text with false on cancel.
        /// It is cleared on hide, so it fires at most once per opening.
        /// </summary>
        private Action<string, bool> _onTextFinished;

        private void OnEnable()
        {
            // Subscribed only while enabled, so a disabled keyboard ignores gamepad changes.
            UiGamePadHelper.OnUsingGamepadChange += ChangeFocus;
        }

        private void OnDisable()
        {
            UiGamePadHelper.OnUsingGamepadChange -= ChangeFocus;
        }

        // At first, create the Singleton Instance.
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                // A second instance removes only this component and leaves its game object in
                // place.
                Destroy(this);
            }
            
        }

        private void Start()
        {
            CheckUpperCase();
            // Starts hidden until ShowVirtualKeyboard is called.
            _mainKeyboardWindow.SetActive(false);
        }

        private void Update()
        {
            // The inherited cancel input closes the keyboard only while the window is open and no
            // gamepad is in use.
            if (_mainKeyboardWindow.activeSelf && !GamepadPlatformSetter.UsingGamepad && KeyInputCancel)
            {
                CancelTextInput();
            }
        }

        public void ChangeFocus (bool usingGamepad)
        {
            // Don't change focus if it's not turned on.
            if (!_mainKeyboardWindow.activeSelf)
            {
                return;
            }
            
            // Gamepad users navigate the key grid, while keyboard users type straight into the
            // input field.
            if (usingGamepad)
            {
                _firstKeyToFocus.Select();
            }
            else
            {
                _keyboardInputField.Select();
            }
        }
        
        /// <summary>
        /// Opens the virtual keyboard with the given text.
        /// </summary>
        /// <param name="currentInputText">The current text to display in the top.</param>
        /// <param name="placeholderText">Placeholder text is when there is no text, this is showed.</param>
        /// <param name="characterLimit">Limit of characters - 0 is unlimited.</param>
        /// <param name="callback">Callback of the virtual keyboard, when it's closed.</param>
        public void ShowVirtualKeyboard(string currentInputText, string placeholderText, int characterLimit,
            Action<string, bool> callback)
        {
            _mainKeyboardWindow.SetActive(true);
            // The first key is focused on opening even without a gamepad. ChangeFocus moves focus
            // later only when gamepad use changes.
            _firstKeyToFocus.Select();

            _keyboardInputField.text = currentInputText;
            _keyboardInputField.characterLimit = characterLimit;
            ((TMP_Text)_keyboardInputField.placeholder).text = placeholderText;
            _originalText = currentInputText;
            
            _onTextFinished = callback;
        }

        private void HideVirtualKeyboard()
        {
            _mainKeyboardWindow.SetActive(false);
            _keyboardInputField.text = "";
            ((TMP_Text)_keyboardInputField.placeholder).text = "";
            _originalText = "";
            _onTextFinished = null;
        }

        public void FinishTextInput()
        {
            // The callback runs before hiding because HideVirtualKeyboard clears both the text and
            // the callback.
            _onTextFinished?.Invoke(_keyboardInputField.text, true);
            HideVirtualKeyboard();
        }

        public void CancelTextInput()
        {
            // Cancel discards edits and returns the opening text with false, so the caller can
            // tell it apart from a confirmed entry.
            _onTextFinished?.Invoke(_originalText, false);
            HideVirtualKeyboard();
        }

        public void InputFieldEndEdit()
        {
            // With keyboard and mouse, ending an edit in the field confirms the text. With a
            // gamepad, only FinishTextInput does.
            if (!GamepadPlatformSetter.UsingGamepad)
            {
                FinishTextInput();
            }
        }

        public void PressedVirtualKey(string keyText)
        {
            // Case is applied as the key is typed, e.g. "a" becomes "A" while uppercase is on.
            string lettersText = _useUppercaseForTexts ? keyText.ToUpper() : keyText;

            if (_keyboardInputField != null)
            {
                // Verify if there is a limit
                if (_keyboardInputField.characterLimit == 0 || _keyboardInputField.text.Length < _keyboardInputField.characterLimit)
                {
                    // The limit is checked against the length before appending. For example, with
                    // a limit of 10, a field at 9 characters accepts the key and one at 10 ignores
                    // it.
                    _keyboardInputField.text += lettersText;
                }
            }
        }

        public void PressedVirtualKeyToDelete()
        {
            // Does nothing on an empty field. Otherwise it drops the last character, e.g. "abc"
            // becomes "ab".
            if (_keyboardInputField != null && _keyboardInputField.text.Length > 0)
            {
                string newText = _keyboardInputField.text.Remove(_keyboardInputField.text.Length - 1);
                _keyboardInputField.text = newText;
            }
        }
        
        public void PressedVirtualKeyToUpperToggle()
        {
            _useUppercaseForTexts = !_useUppercaseForTexts;
            CheckUpperCase();
        }

        private void CheckUpperCase()
        {
            // The label shows the current case mode and is refreshed at start and on every toggle.
            _uiTextForUpperLabel.text = _useUppercaseForTexts ? "AB" : "ab";
        }
    }
}
