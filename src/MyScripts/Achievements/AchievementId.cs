namespace MyScripts.Achievements
{
    public class AchievementId { }
}
