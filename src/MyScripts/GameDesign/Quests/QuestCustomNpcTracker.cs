/*
 * Quest id string and phase pair that QuestCustomNpc passes to an NPC as a tracker.
 */
using System;

namespace MyScripts.GameDesign.Quests
{
    [Serializable] 
    public class QuestCustomNpcTracker
    {
        public string QuestId;
        public int QuestPhase;
    }
}
