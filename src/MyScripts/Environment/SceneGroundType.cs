namespace MyScripts.Environment
{
    public class SceneGroundType { }
}
