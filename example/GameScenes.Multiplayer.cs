// The global map's multiplayer parts: what the match spawns by name from Resources, and the new story's multiplayer handler.
using System.Collections.Generic;
using System.Linq;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Multiplayer;
using MyScripts.NewStorySystem;
using Photon.Pun;
using UnityEngine;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class GameScenes
    {
        private static void BuildMultiplayer(GameManager game, MultiplayerMatch match, MainMenu menu)
        {
            var player = (GameObject)Wire.Get(game, "playerPrefab");
            Wire.Set(match, "_playerPrefab", player);
            // Registered as each map loads: the content's prefabs outlive an engine reset, Resources do not.
            foreach (GameObject prefab in Content.Items().Select(item => item.GetPrefab).Append(Content.Trader().GetNpcPrefab).Append(player))
            {
                Host.RegisterResource(prefab.name, prefab);
            }

            var story = new GameObject("NS_MultiplayerHandler", typeof(PhotonView)).AddComponent<NS_MultiplayerHandler>();
            Wire.Set(story, "_multiplayerCore", Wire.Get(menu, "_multiplayerCore"));
            Wire.Set(story, "_multiplayerMatch", match);
            var flow = (GraphFlowManager)Wire.Get(menu, "_graphFlowManager");
            Wire.Set(story, "_graphFlowManager", flow);

            // The new story's quests as the graph flow lists them: its two main quests, then more up to the eighth, whose
            // state puts an online player at home (GameManager.2.cs:831).
            var mainQuests = (List<GraphFlowContainer>)Wire.Get(Object.FindObjectOfType<NewStorySystemManager>(), "_mainQuestsList");
            flow.questList.AddRange(mainQuests.Concat(Enumerable.Range(0, 6).Select(_ => MainQuest())));
        }
    }
}
