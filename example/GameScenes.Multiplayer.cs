// The global map's multiplayer parts: what the match spawns by name from Resources, and the new story's multiplayer handler.
using MyScripts.GameDesign.GameLogic;
using MyScripts.Multiplayer;
using MyScripts.NewStorySystem;
using Photon.Pun;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        private static void BuildMultiplayer(GameManager game, MultiplayerMatch match, MainMenu menu)
        {
            var player = (GameObject)Wire.Get(game, "playerPrefab");
            Wire.Set(match, "_playerPrefab", player);
            Host.RegisterResource(player.name, player);
            GameObject trader = Content.Trader().GetNpcPrefab;
            Host.RegisterResource(trader.name, trader);

            var story = new GameObject("NS_MultiplayerHandler", typeof(PhotonView)).AddComponent<NS_MultiplayerHandler>();
            Wire.Set(story, "_multiplayerCore", Wire.Get(menu, "_multiplayerCore"));
            Wire.Set(story, "_multiplayerMatch", match);
            Wire.Set(story, "_graphFlowManager", Wire.Get(menu, "_graphFlowManager"));
        }
    }
}
