namespace MyScripts.GameDesign.Messages
{
    public class MessageData { }
}
