namespace MyScripts.GameCore
{
    public class NpcInteractionResult { }
}
