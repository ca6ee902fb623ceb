namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// What the player does with a prop when interacting with it (set on each prop's InteractionHandler).
    /// </summary>
    public enum InteractionType
    {
        None,
        StartChat,
        ResourceTreasures,
        ResourceTree,
        ResourceOrganic,
        GetItemDirectly,
        DoorOrGate,
        BedToSleep,
        CropInteraction,
        Storage,
        Crafting,
        OpenQuestLetter,
        PowerGenerator,
        AnimalBuilding,
        MilkingStanchion,
        ShopBuilding,
        SailFromDocks,
        ItemCreationFromProp,
        Garage,
        EventInteraction,
        TreasurePlace,
        PedestalProp,
        HouseUpgrade,
        StaffHouse,
        VacancyHouse,
        SailFromAirship,
        WardrobeInteraction,
        BankingAtm,
        PetBuilding,
        Park_Attraction,
        Park_Shop,
        SitInteraction,
        SprinklerType
    }
}
