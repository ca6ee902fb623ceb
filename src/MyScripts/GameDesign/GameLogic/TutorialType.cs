/*
 * Tutorials that TutorialSaveData records as shown, stored in its list by these values.
 */
namespace MyScripts.GameDesign.GameLogic
{
    public enum TutorialType
    {
        DirectMsg,
        Tab_Quests,
        Tab_Stats,
        Tab_Inventory,
        Tab_Skills,
        Tab_Messages,
        Tab_Map,
        Tab_Calendar,
        Tab_Diary,
        Tab_Npcs,
        Tab_Finance,
        StaffSystem
    }
}
