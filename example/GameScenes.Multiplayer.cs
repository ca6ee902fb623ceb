// The global map's multiplayer parts: what the match spawns by name from Resources, and the new story's multiplayer handler.
using System.Collections.Generic;
using System.Linq;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Multiplayer;
using MyScripts.NewStorySystem;
using Photon.Pun;
using UnityEngine;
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
            var npcs = (List<NpcLogicData>)Wire.Get(Object.FindObjectOfType<NpcManager>(), "npcList");
            foreach (GameObject prefab in Content.Items().Where(item => item.GetPrefab).Select(item => item.GetPrefab).Concat(npcs.Where(npc => npc).Select(npc => npc.GetNpcPrefab)).Append(player))
            {
                Host.RegisterResource(prefab.name, prefab);
            }

            var story = new GameObject("NS_MultiplayerHandler", typeof(PhotonView)).AddComponent<NS_MultiplayerHandler>();
            Wire.Set(story, "_multiplayerCore", Wire.Get(menu, "_multiplayerCore"));
            Wire.Set(story, "_multiplayerMatch", match);
            Wire.Set(story, "_graphFlowManager", Wire.Get(menu, "_graphFlowManager"));
        }
    }
}
