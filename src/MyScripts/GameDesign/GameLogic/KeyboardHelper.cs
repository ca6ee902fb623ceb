namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Imported statically by GameManager.Delegates.cs, which uses none of it: the game's input members
    /// (KeyInputInteraction, KeyQuickSlot1 ...) are JokerBehaviour's, as the other behaviours use them too.
    /// </summary>
    public static class KeyboardHelper { }
}
