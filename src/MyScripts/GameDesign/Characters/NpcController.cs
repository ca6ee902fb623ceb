namespace MyScripts.GameDesign.Characters
{
    public class NpcController { }
}
