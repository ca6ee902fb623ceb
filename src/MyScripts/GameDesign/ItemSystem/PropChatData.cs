namespace MyScripts.GameDesign.ItemSystem
{
    public class PropChatData { }
}
