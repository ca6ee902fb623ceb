// The town's content for trade and the NPCs' day: the trader's chats, avatars, goods, routes and bed.
using System;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>The places of the trader's day, as GameScenes.Town builds them: his stall, his house and his bed.</summary>
        public const string TraderWork = "Trader-Stall", TraderHome = "Trader-House", TraderBed = "Trader-Bed";

        /// <summary>The trader's day: he trades at his stall from 6 to 18, goes home, and sleeps from 1; a chat for each interaction; goods each season.</summary>
        private static void TraderDay(NpcLogicData trader)
        {
            Wire.Set(trader, "canTradeAtWork", true);
            Wire.Set(trader, "bedParentObject", TraderBed);
            Wire.Set(trader, "workingRoutes", new[] { TraderWork });
            Wire.Set(trader, "routes", new[] { Route(TraderBed, 1f), Route(TraderWork, 6f), Route(TraderHome, 18f) });
            var avatar = new Texture2D(1, 1);
            Wire.Set(trader, "chatAvatars", Array.ConvertAll(Enum.GetNames(typeof(FaceTextureOrder)), f => Sprite.Create(avatar, new Rect(0f, 0f, 1f, 1f), Vector2.zero)));
            var goods = new ItemListBySeason { ItemList = new[] { Items()[1], Items()[2], Items()[3], Items()[4], ItemNamed("giftFlowers"), ItemNamed("giftCandy"), ItemNamed("weddingRing") } };
            Wire.Set(trader, "itemsToTradeBySeason", new[] { goods, goods, goods, goods });
            Wire.Set(trader, "chatDataList", new[]
            {
                Chat(NpcInteractionResult.DefaultWaiting, "chat_default"), Chat(NpcInteractionResult.JustFirstMet, "chat_firstMet"),
                Chat(NpcInteractionResult.RelationshipLevel_1to5, "chat_friend"), Chat(NpcInteractionResult.WeddingProposal_Yes, "chat_wedding"),
                Chat(NpcInteractionResult.Married_Morning, "chat_married"), Chat(NpcInteractionResult.Married_Afternoon, "chat_married"),
                Chat(NpcInteractionResult.Married_Evening, "chat_married")
            });
        }

        private static NpcRoutesData Route(string place, float hour)
        {
            var route = Host.NewSerialized<NpcRoutesData>();
            Wire.Set(route, "routeName", place);
            return Wire.Set(route, "hourToStart", hour);
        }

        /// <summary>A chat of one phase: the NPC's line, no answers to choose.</summary>
        private static NpcChatData Chat(NpcInteractionResult interaction, string textCode)
        {
            var phase = Host.NewSerialized<NpcChatPhase>();
            Wire.Set(phase, "npcTextCodes", new[] { textCode });
            var chat = Host.NewSerialized<NpcChatData>();
            Wire.Set(chat, "interactionReference", interaction);
            return Wire.Set(chat, "chatPhases", new[] { phase });
        }
    }
}
