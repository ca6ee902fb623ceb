namespace MyScripts.GameDesign.ItemSystem
{
    public class NpcChatPhase { }
}
