namespace MyScripts.GameCore
{
    public class SelectQuantityController { }
}
