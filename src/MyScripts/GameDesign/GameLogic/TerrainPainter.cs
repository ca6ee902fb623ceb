namespace MyScripts.GameDesign.GameLogic
{
    public class TerrainPainter { }
}
