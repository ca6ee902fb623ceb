namespace MyScripts.GameCore
{
    public class GiftPackageType { }
}
