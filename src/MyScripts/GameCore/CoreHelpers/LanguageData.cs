namespace MyScripts.GameCore.CoreHelpers
{
    public class LanguageData { }
}
