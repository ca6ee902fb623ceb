namespace MyScripts.GameCore
{
    /// <summary>
    /// Also the index into the NPC lists (NpcManager, PlayerHud names and relationship buttons).
    /// Every id from 0 to 17 has a name code, as GameManager replaces those codes in texts; the player is outside that range.
    /// </summary>
    public enum CharacterIds
    {
        PlayerParents,
        Trader,
        Herbalist,
        Witch,
        Mechanic,
        Elder,
        Captain,
        Beggar,
        Doctor,
        Professor,
        StudentFemale,
        StudentMale,
        Guard,
        PubOwner,
        Fisherman,
        Artist,
        Pilot,
        PlayerCharacter,
        Player,
        Lighthouse,
        Pirate,
        NULL
    }
}
