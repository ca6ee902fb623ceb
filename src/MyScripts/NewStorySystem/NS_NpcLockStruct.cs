namespace MyScripts.NewStorySystem
{
    public class NS_NpcLockStruct { }
}
