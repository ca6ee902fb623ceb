public class GamepadPlatformSetter { }
