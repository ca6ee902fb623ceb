namespace MyScripts.Achievements
{
    public class AchievementsManager { }
}
