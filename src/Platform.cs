/*
 * The kind of input the player last used, as GamepadPlatformSetter reports it: keyboard and mouse,
 * one of the gamepad families (their button glyphs differ), or a touch screen.
 */
public enum Platform
{
    MOUSE_KEYBOARD = 0,
    /// <summary>
    /// Same value as MOUSE_KEYBOARD; the UI input key hints name it this way.
    /// </summary>
    Keyboard = MOUSE_KEYBOARD,
    XBOX = 1,
    PS4 = 2,
    PS5 = 3,
    SWITCH = 4,
    MOBILE = 5
}
