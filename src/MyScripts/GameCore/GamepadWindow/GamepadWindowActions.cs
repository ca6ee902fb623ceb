/*
 * One gamepad window's button actions. Open windows are kept on one shared stack: a window pushes
 * itself with AddToStack when it opens and pops with RemoveFromStack when it closes, and a gamepad
 * button press (see UiGamePadHelper) fires the matching event of the window on top only, so a
 * window opened over another takes the buttons until it closes.
 */
using System;
using System.Collections.Generic;

namespace MyScripts.GameCore.GamepadWindow
{
    public class GamepadWindowActions
    {
        #region Stack
        /// <summary>
        /// Open windows, the last one is the current window.
        /// </summary>
        private static readonly List<GamepadWindowActions> _windowStack = new List<GamepadWindowActions>();

        /// <summary>
        /// The window on top of the stack, or null when no gamepad window is open.
        /// </summary>
        public static GamepadWindowActions CurrentWindow => _windowStack.Count > 0 ? _windowStack[_windowStack.Count - 1] : null;
        #endregion

        #region Button Events
        public Action APressedEvent;
        public Action BPressedEvent;
        public Action XPressedEvent;
        public Action YPressedEvent;
        public Action LTPressedEvent;
        public Action RTPressedEvent;
        #endregion

        /// <summary>
        /// Puts this window on top of the stack. A window already on the stack is moved to the top
        /// instead of being added twice.
        /// </summary>
        public void AddToStack()
        {
            _windowStack.Remove(this);
            _windowStack.Add(this);
        }

        /// <summary>
        /// Takes this window off the stack; nothing happens if it is not on it.
        /// </summary>
        public void RemoveFromStack()
        {
            _windowStack.Remove(this);
        }

        public bool IsCurrentWindow()
        {
            return CurrentWindow == this;
        }

        /// <summary>
        /// Drops every action bound to the buttons. The window keeps its place on the stack.
        /// </summary>
        public void ClearEvents()
        {
            APressedEvent = null;
            BPressedEvent = null;
            XPressedEvent = null;
            YPressedEvent = null;
            LTPressedEvent = null;
            RTPressedEvent = null;
        }

        /// <summary>
        /// Fires the action bound to a button ("A", "B", "X", "Y", "LT" or "RT").
        /// </summary>
        public void PressButton(string buttonKey)
        {
            switch (buttonKey)
            {
                case "A":
                    APressedEvent?.Invoke();
                    break;
                case "B":
                    BPressedEvent?.Invoke();
                    break;
                case "X":
                    XPressedEvent?.Invoke();
                    break;
                case "Y":
                    YPressedEvent?.Invoke();
                    break;
                case "LT":
                    LTPressedEvent?.Invoke();
                    break;
                case "RT":
                    RTPressedEvent?.Invoke();
                    break;
            }
        }
    }
}
