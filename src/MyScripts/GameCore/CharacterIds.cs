namespace MyScripts.GameCore
{
    /// <summary>
    /// Also the index into the NPC lists (NpcManager, PlayerHud names and relationship buttons): 0 is the player.
    /// The name codes of ids 0 to 17 are replaced in texts.
    /// </summary>
    public enum CharacterIds
    {
        Player,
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
        PlayerParents,
        Lighthouse,
        Pirate,
        NULL
    }
}
