/*
 * The game's achievements. Each name is also the achievement's identifier on the store platform
 * (SteamManager looks them up by name). Values 1 to 10 are the "skill at the top" achievements, one
 * per skill: skill index + 1.
 */
namespace MyScripts.GameCore
{
    public enum AchievementId
    {
        None = 0,

        // One skill at level 5 or more, by skill index + 1.
        Skill_top_1 = 1,
        Skill_top_2 = 2,
        Skill_top_3 = 3,
        Skill_top_4 = 4,
        Skill_top_5 = 5,
        Skill_top_6 = 6,
        Skill_top_7 = 7,
        Skill_top_8 = 8,
        Skill_top_9 = 9,
        Skill_top_10 = 10,

        Skills_top,
        All_NPC,
        Smooth_talker,
        Full_story,
        Vehicles,
        Bigger_is_better,
        Live_island,
        Abandoned_house,
        Coins_collected,
        Museum_complete,
        Builder,
        Land_vehicles,
        Collector,
        Staff_hired,
        Treasure_hunter
    }
}
