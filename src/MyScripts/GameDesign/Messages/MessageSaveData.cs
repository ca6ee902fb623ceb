namespace MyScripts.GameDesign.Messages
{
    public class MessageSaveData { }
}
