namespace MyScripts.GameCore
{
    public class CharacterIds { }
}
