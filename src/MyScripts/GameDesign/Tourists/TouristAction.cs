/*
 * Names the states a tourist can be in, from walking about and shopping to attractions, events and
 * going home.
 */
namespace MyScripts.GameDesign.Tourists
{
    public enum TouristAction
    {
        WalkingRandomly,
        GoingToStore,
        WaitingForSeller,
        InspectingItem,
        GoingToDecoration,
        GoingToRelax,
        Relaxing,
        GoingToParkAttraction,
        WaitingAttractionToStart,
        InAttraction,
        EnjoyingEvent,
        GoingHome
    }
}
