/*
 * Lists the kinds of game event: an NPC birthday, holidays, town celebrations and a wedding.
 */
namespace MyScripts.GameDesign.GameLogic
{
    public enum GameEventType
    {
        Event_NpcBirthday,
        Event_Halloween,
        Event_OceanDay,
        Event_TownAnniversary,
        Event_TownFestival,
        Event_Christmas,
        Event_NewYear,
        Event_Wedding
    }
}
