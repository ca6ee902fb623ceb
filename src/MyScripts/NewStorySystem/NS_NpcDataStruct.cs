using UnityEngine;
using Zalbeto.GraphFlow.DataContainers;

namespace MyScripts.NewStorySystem
{
    /// <summary>
    /// Where a NPC goes, and what it plays there, while a quest (or one of its task stacks) is running.
    /// </summary>
    [System.Serializable]
    public struct NS_NpcDataStruct
    {
        [Tooltip("Quest graph that moves the NPC.")]
        public GraphFlowContainer QuestContainer;

        [Tooltip("Task stack of the quest that must be running; -1 = the quest itself.")]
        public int StartFromStackTask;

        [Tooltip("Animation to play there; -1 = idle.")]
        public int AnimationIdToPlay;

        [Tooltip("Place to move the NPC to.")]
        public Transform PositionToMoveNpc;
    }
}
