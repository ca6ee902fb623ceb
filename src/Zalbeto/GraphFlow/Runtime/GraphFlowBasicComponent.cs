/*
 * A Unity component that, in play mode only, starts its assigned graph flow for the selected NPC
 * type when Play is called.
 */
using Zalbeto.GraphFlow.DataContainers;
using UnityEngine;

namespace Zalbeto.GraphFlow.Runtime
{
    public class GraphFlowBasicComponent : MonoBehaviour
    {
        public GraphFlowContainer graphFlow;
        public GameContentContainer.NPCTypes npc;

        public void Play()
        {
            if (!Application.isPlaying) return;

            graphFlow.Play(npc);
        }
    }
}
