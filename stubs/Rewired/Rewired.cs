// Stand-in for Rewired (no input devices here): a player's actions read the button and axis state that Host sets through UnityEngine.Input; the last active controller is the one Host sets (the keyboard by default).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard = 0, Joystick = 2, Custom = 20 }

    /// <summary>A player's actions, looked up by action name in the engine's input state.</summary>
    public class Player
    {
        internal Player() { }

        public bool GetButton(string actionName) => Input.GetButton(actionName);
        public bool GetButtonDown(string actionName) => Input.GetButtonDown(actionName);
        public bool GetButtonUp(string actionName) => Input.GetButtonUp(actionName);
        public float GetAxis(string actionName) => Input.GetAxis(actionName);
    }

    public static class ReInput
    {
        public static bool isReady => true;

        public static PlayerHelper players { get; } = new PlayerHelper();

        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> m_Players = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!m_Players.TryGetValue(playerId, out Player player))
                {
                    player = new Player();
                    m_Players[playerId] = player;
                }
                return player;
            }
        }

        /// <summary>The controller used last is the one the host sets (UnityEngine.Host.SetController); the keyboard by default.</summary>
        public sealed class ControllerHelper
        {
            internal ControllerType LastActiveType { get; set; } = ControllerType.Keyboard;

            public ControllerType GetLastActiveControllerType() => LastActiveType;
        }
    }
}

namespace Rewired.ComponentControls
{
    /// <summary>An on-screen touch button; no touch input reaches it here.</summary>
    public class TouchButton : MonoBehaviour { }
}

namespace Rewired.Integration.UnityUI
{
    internal static class NamespaceMarker { }
}

namespace Rewired.UI.ControlMapper
{
    internal static class NamespaceMarker { }
}

namespace RewiredConsts
{
    internal static class NamespaceMarker { }
}
