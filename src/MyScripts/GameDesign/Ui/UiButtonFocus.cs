/*
 * Registers this object with the UiGamePadHelper singleton while it is enabled and pushes its
 * focus targets to the helper. Both OnEnable and Start register and focus. With _preLoadFirst, the
 * first OnEnable is skipped, so Start handles the first registration. SetFocus is public so focus
 * can be re-applied when the player returns to this UI.
 */
using MyScripts.GameCore;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public class UiButtonFocus : JokerBehaviour
    {
        [Header("======== SETTINGS")] [SerializeField] bool _useForTouch;
        [Tooltip("First option to focus.")] [SerializeField] GameObject _buttonToFocusOn;
        [Tooltip("First option to focus.")] [SerializeField] GameObject _gameObjectToSearch;
        [SerializeField] bool _preLoadFirst;
        
        public GameObject ButtonToFocusOn { get => _buttonToFocusOn; set => _buttonToFocusOn = value; }

        UiButtonAnimator _uiButtonAnimator;
        UiGamePadHelper _uiGamePadHelper;
        bool _preLoaded;

        void OnEnable()
        {
            // Only the very first enable is skipped; _preLoaded stays true, so later enables
            // register normally.
            if (_preLoadFirst && !_preLoaded)
            {
                _preLoaded = true;
                return;
            }
            if (_uiGamePadHelper == null) _uiGamePadHelper = UiGamePadHelper.Instance;
            if (_uiGamePadHelper != null) _uiGamePadHelper.AddUiButtonFocus(this);
            SetFocus();
        }

        void OnDisable()
        {
            // Unregisters so the helper stops tracking this focus while it is inactive.
            if (_uiGamePadHelper != null) _uiGamePadHelper.RemoveUiButtonFocus(this);
        }

        void Start()
        {
            if (_uiGamePadHelper == null) _uiGamePadHelper = UiGamePadHelper.Instance;
            if (_uiGamePadHelper != null) _uiGamePadHelper.AddUiButtonFocus(this);
            SetFocus();
        }

        //Called Also when player goes back to this UI
        public void SetFocus()
        {
            if (_uiGamePadHelper == null) return;

            if (_buttonToFocusOn != null) _uiGamePadHelper.SetFocus(_buttonToFocusOn);
            // Runs whenever _useForTouch is set, even if _buttonToFocusOn is null.
            if (_useForTouch) _uiGamePadHelper.SetTouchFocus(_buttonToFocusOn);

            if (_gameObjectToSearch != null)
            {
                // Finds the first Button on this object or its active children and sends it after
                // the direct target.
                var btn = _gameObjectToSearch.GetComponentInChildren<Button>();

                if (btn != null) _uiGamePadHelper.SetFocus(btn.gameObject);
            }
        }
    }
}
