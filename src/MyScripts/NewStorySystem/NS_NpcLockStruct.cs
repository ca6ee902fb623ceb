using UnityEngine;
using Zalbeto.GraphFlow.DataContainers;

namespace MyScripts.NewStorySystem
{
    /// <summary>
    /// Keeps a NPC disabled until a quest is done or one of its task stacks has started.
    /// </summary>
    [System.Serializable]
    public struct NS_NpcLockStruct
    {
        [Tooltip("Quest graph that unlocks the NPC.")]
        public GraphFlowContainer QuestContainer;

        [Tooltip("Task stack of the quest that unlocks the NPC once it starts.")]
        public int StackTaskToKeepDisabled;
    }
}
