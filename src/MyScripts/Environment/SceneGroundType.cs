namespace MyScripts.Environment
{
    public enum SceneGroundType
    {
        Grass,
        Dirt,
        Sand,
        Stone,
        Wood
    }
}
