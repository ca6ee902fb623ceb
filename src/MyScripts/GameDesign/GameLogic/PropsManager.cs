namespace MyScripts.GameDesign.GameLogic
{
    public class PropsManager { }
}
