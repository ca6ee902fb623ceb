namespace MyScripts.GameDesign.GameLogic
{
    public class CharacterHandler { }
}
