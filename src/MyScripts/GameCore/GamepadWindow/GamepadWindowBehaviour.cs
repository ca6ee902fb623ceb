/*
 * Base for windows driven by gamepad buttons. While the window is enabled it sits on the gamepad
 * window stack, and each button pressed while it is the current window reaches ExecuteAction with
 * the button's key ("A", "B", "X", "Y", "LT", "RT"). Subclasses override ExecuteAction to press
 * their own buttons.
 */
using UnityEngine;

namespace MyScripts.GameCore.GamepadWindow
{
    public class GamepadWindowBehaviour : MonoBehaviour
    {
        private GamepadWindowActions _gamepadActions;

        #region Unity Functions
        protected virtual void OnEnable()
        {
            if (_gamepadActions == null)
            {
                _gamepadActions = new GamepadWindowActions();
                _gamepadActions.APressedEvent = () => ExecuteAction("A");
                _gamepadActions.BPressedEvent = () => ExecuteAction("B");
                _gamepadActions.XPressedEvent = () => ExecuteAction("X");
                _gamepadActions.YPressedEvent = () => ExecuteAction("Y");
                _gamepadActions.LTPressedEvent = () => ExecuteAction("LT");
                _gamepadActions.RTPressedEvent = () => ExecuteAction("RT");
            }

            _gamepadActions.AddToStack();
        }

        protected virtual void OnDisable()
        {
            _gamepadActions?.RemoveFromStack();
        }
        #endregion

        /// <summary>
        /// Called with the key of a gamepad button pressed while this is the current window.
        /// </summary>
        public virtual void ExecuteAction(string buttonKey)
        {
        }
    }
}
