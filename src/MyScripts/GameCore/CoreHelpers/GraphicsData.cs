namespace MyScripts.GameCore.CoreHelpers
{
    public class GraphicsData { }
}
