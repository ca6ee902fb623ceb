namespace MyScripts.GameCore
{
    /// <summary>
    /// Index into the character's ten skill arrays (levels, XP), the skills HUD and the skill achievements.
    /// </summary>
    public enum SkillType
    {
        Farming,
        Mining,
        Foraging,
        Cooking,
        Fishing,
        Exploration,
        Combat,
        Social,
        Crafting,
        Electronics,
        Sailing = Exploration,
        Merchant = Social,
        NoSkill = -1
    }
}
