/*
 * Names the kinds of interaction a character can perform, each with an implicit value counted from
 * zero in declaration order.
 */
namespace MyScripts.GameCore
{
    /// <summary>
    /// None (0) is a quest phase that is not completed by an interaction.
    /// </summary>
    public enum CharacterInteraction
    {
        None,
        IntroAnimation,
        GettingItem,
        CollectingWater,
        Eating,
        Drinking,
        PetAnimal_Crouch,
        ChatWithMyself,
        InteractingWithTreasure,
        ShakingTree,
        InteractingWithGround,
        OpenCloseObject,
        Sleeping,
        PlantSeedsOrHarvest,
        StorageChecking,
        CraftingChecking,
        ActivateOpenQuest,
        PowerGeneratorCheck,
        AnimalPropChecking,
        MilkStanchionCall,
        ShopInteraction,
        BoatInteraction,
        PropItemCreationCheck,
        GarageCheck,
        EventCheck,
        TreasureCheck,
        PedestalCheck,
        CheckingHouseUpgrade,
        CheckingStaffHouse,
        CheckingVacancyHouse,
        CheckingSailFromAirship,
        CheckingWardrobe,
        CheckingATM,
        PetPropChecking,
        Park_InteractAttraction,
        /// <summary>
        /// SittingOnChair has value 35; a member added after it leaves every earlier value
        /// unchanged, while one inserted above shifts the values of all members below it.
        /// </summary>
        SittingOnChair
    }
}
