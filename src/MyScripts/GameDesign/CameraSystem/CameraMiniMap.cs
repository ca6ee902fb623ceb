namespace MyScripts.GameDesign.CameraSystem
{
    public class CameraMiniMap { }
}
