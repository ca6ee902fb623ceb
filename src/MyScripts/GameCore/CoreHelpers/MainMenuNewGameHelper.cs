using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// Input hints of the new game window: the keyboard/mouse hints or the gamepad hints, as the
    /// player's current input device is.
    /// </summary>
    public class MainMenuNewGameHelper : MonoBehaviour
    {
        #region Hints
        [Header("======== NEW GAME HINTS")]
        [Tooltip("Hints shown when playing with keyboard and mouse.")]
        [SerializeField] private GameObject _keyboardHelper;
        [Tooltip("Hints shown when playing with a gamepad.")]
        [SerializeField] private GameObject _gamepadHelper;
        #endregion

        public void ToggleHelper(Platform platform)
        {
            bool gamepad = platform != Platform.MOUSE_KEYBOARD && platform != Platform.MOBILE;
            if (_keyboardHelper != null) _keyboardHelper.SetActive(!gamepad);
            if (_gamepadHelper != null) _gamepadHelper.SetActive(gamepad);
        }
    }
}
