/*
 * Starts the assigned graph flow for this NPC type when Play is called, and does nothing when no
 * graph flow is assigned.
 */
using Zalbeto.GraphFlow.DataContainers;
using UnityEngine;

namespace Zalbeto.GraphFlow.Runtime
{
    public class NpcBehaviourComponent : MonoBehaviour
    {
        public GameContentContainer.NPCTypes npcType;
        public GraphFlowContainer graphFlow;

        public void Play()
        {
            graphFlow?.Play(npcType);
        }
    }
}
