/*
 * Tracks which input the player used last: keyboard and mouse, a gamepad (and which family of
 * gamepad, for its button glyphs) or the touch controls. Every frame it asks Rewired for the last
 * active controller type; a joystick is told apart by the name the engine reports for it. The
 * result is kept in static members, so any script reads it without a reference to this component,
 * and OnGamepadPlatformChanged is raised each time it changes.
 */
using System;
using Rewired;
using UnityEngine;

public class GamepadPlatformSetter : MonoBehaviour
{
    #region Static Data
    /// <summary>
    /// The input kind the player used last. Starts as keyboard and mouse.
    /// </summary>
    public static Platform SettedPlatformByKey { get; private set; } = Platform.MOUSE_KEYBOARD;

    /// <summary>
    /// True while the last input came from a gamepad of any family.
    /// </summary>
    public static bool UsingGamepad => IsGamepad(SettedPlatformByKey);

    /// <summary>
    /// True while the last input came from the on-screen touch controls.
    /// </summary>
    public static bool UsingTouchpad => SettedPlatformByKey == Platform.MOBILE;

    /// <summary>
    /// Raised with the new platform each time the input kind changes.
    /// </summary>
    public static Action<Platform> OnGamepadPlatformChanged;
    #endregion

    #region Unity Functions
    private void Awake()
    {
        CheckLastActiveInput();
    }

    private void Update()
    {
        CheckLastActiveInput();
    }
    #endregion

    #region Platform Check
    private void CheckLastActiveInput()
    {
        if (!ReInput.isReady)
        {
            return;
        }

        Platform platform = GetPlatformByController(ReInput.controllers.GetLastActiveControllerType());
        if (platform == SettedPlatformByKey)
        {
            return;
        }

        SettedPlatformByKey = platform;
        Debug.Log("Input platform changed to: " + platform);
        OnGamepadPlatformChanged?.Invoke(platform);
    }

    private static Platform GetPlatformByController(ControllerType controllerType)
    {
        switch (controllerType)
        {
            case ControllerType.Joystick:
                return GetGamepadFamily();
            case ControllerType.Custom:
                // Rewired's on-screen touch buttons and sticks are custom controllers.
                return Platform.MOBILE;
            default:
                return Platform.MOUSE_KEYBOARD;
        }
    }

    /// <summary>
    /// Picks the gamepad family from the name of the last connected joystick. Any pad that is not
    /// recognised as a PlayStation or Nintendo one is shown with Xbox glyphs.
    /// </summary>
    private static Platform GetGamepadFamily()
    {
        string[] joystickNames = Input.GetJoystickNames();
        for (int i = joystickNames.Length - 1; i >= 0; i--)
        {
            string joystickName = joystickNames[i].ToLowerInvariant();
            if (string.IsNullOrEmpty(joystickName))
            {
                continue; // An empty name is a slot whose pad was disconnected.
            }

            if (joystickName.Contains("xbox"))
            {
                return Platform.XBOX; // Its name can hold "wireless controller" too.
            }
            if (joystickName.Contains("dualsense"))
            {
                return Platform.PS5;
            }
            if (joystickName.Contains("dualshock") || joystickName.Contains("wireless controller"))
            {
                return Platform.PS4;
            }
            if (joystickName.Contains("nintendo") || joystickName.Contains("pro controller") || joystickName.Contains("joy-con"))
            {
                return Platform.SWITCH;
            }
            return Platform.XBOX;
        }

        return Platform.XBOX;
    }

    private static bool IsGamepad(Platform platform)
    {
        return platform == Platform.XBOX || platform == Platform.PS4 || platform == Platform.PS5 || platform == Platform.SWITCH;
    }
    #endregion
}
