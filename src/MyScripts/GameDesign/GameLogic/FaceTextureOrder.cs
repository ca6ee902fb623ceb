namespace MyScripts.GameDesign.GameLogic
{
    public class FaceTextureOrder { }
}
