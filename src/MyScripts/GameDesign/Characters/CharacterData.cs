namespace MyScripts.GameDesign.Characters
{
    public class CharacterData { }
}
