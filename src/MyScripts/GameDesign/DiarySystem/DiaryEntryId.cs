/*
 * Lists the diary entries that can be logged; DiaryManager casts each value to int to pick its
 * picture, so the order of these members decides which picture an entry shows.
 */
namespace MyScripts.GameDesign.DiarySystem
{
    public enum DiaryEntryId
    {
        diary_firstShop,
        diary_firstVehicle,
        diary_firstTimeDead,
        diary_firstYear,
        diary_metTrader,
        diary_metHerbalist,
        diary_metWitch,
        diary_metMechanic,
        diary_metElder,
        diary_metCaptain,
        diary_metBeggar,
        diary_metDoctor,
        diary_metProfessor,
        diary_metStudentFemale,
        diary_metStudentMale,
        diary_metGuard,
        diary_metPubOwner,
        diary_metFisherman,
        diary_metArtist,
        diary_metPilot
    }
}
