namespace MyScripts.GameDesign.ItemSystem
{
    public class NpcChatData { }
}
