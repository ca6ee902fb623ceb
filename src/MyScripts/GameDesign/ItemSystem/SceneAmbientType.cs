namespace MyScripts.GameDesign.ItemSystem
{
    public class SceneAmbientType { }
}
