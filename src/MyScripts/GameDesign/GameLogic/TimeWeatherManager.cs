namespace MyScripts.GameDesign.GameLogic
{
    public class TimeWeatherManager { }
}
