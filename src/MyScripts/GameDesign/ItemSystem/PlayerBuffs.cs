namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// Index into the character's buffer list (six values) and the HUD buff icons.
    /// </summary>
    public enum PlayerBuffs
    {
        Poisoned,
        Hungry,
        Thirsty,
        Tired,
        WellFed,
        WellRested,
        Cold = Poisoned,
        Hunger = Hungry,
        Hydration = Thirsty
    }
}
