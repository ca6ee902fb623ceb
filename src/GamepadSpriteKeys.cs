/*
 * Asset holding a table that maps a replace key to per-controller sprite key strings. Each entry's
 * Value picks the string for the platform currently set in GamepadPlatformSetter.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "SOTI/Gamepad Sprite Keys", order = 10)]
public class GamepadSpriteKeys : ScriptableObject
{
    public GamepadSpriteKey[] gamepadSpriteKeys;

    [System.Serializable]

    public struct GamepadSpriteKey
    {
        public string stringReplaceKey;

        public string dualshockKey;
        public string dualsenseKey;
        public string microsoftKey;
        public string nintendoKey;

        public string Key => stringReplaceKey;
        public string Value {
            get {
                // The platform is checked on every read, so the result follows platform changes
                // without rebuilding the table.
                if(GamepadPlatformSetter.SettedPlatformByKey == Platform.XBOX) return microsoftKey;
                if(GamepadPlatformSetter.SettedPlatformByKey == Platform.PS4) return dualshockKey;
                if(GamepadPlatformSetter.SettedPlatformByKey == Platform.PS5) return dualsenseKey;
                if(GamepadPlatformSetter.SettedPlatformByKey == Platform.SWITCH) return nintendoKey;
        
                // Any platform not matched above falls back to microsoftKey.
                return microsoftKey;
            }
        }
    }
}
