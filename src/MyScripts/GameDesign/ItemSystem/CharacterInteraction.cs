namespace MyScripts.GameDesign.ItemSystem
{
    public class CharacterInteraction { }
}
