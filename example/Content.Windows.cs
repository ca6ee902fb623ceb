// The letters the HUD's Messages window lists, the town's Elder, who ends its festival, and the gamepads' button glyphs, as their asset files would hold them.
using System;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Messages;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        private static MessageData[] s_Letters;

        /// <summary>The letters of the world, in id order: the parents' welcome and the town's invitation to its festival.</summary>
        public static MessageData[] Letters()
        {
            if (s_Letters != null && s_Letters[0]) return s_Letters;
            s_Letters = new[] { Letter(0, CharacterIds.PlayerParents, "letter0"), Letter(1, CharacterIds.Elder, "letter1") };
            return s_Letters;
        }

        private static MessageData Letter(int id, CharacterIds from, string code)
        {
            var letter = ScriptableObject.CreateInstance<MessageData>();
            letter.name = code;
            Wire.Set(letter, "messageId", id);
            Wire.Set(letter, "characterId", from);
            Wire.Set(letter, "titleCode", code + "_title");
            return Wire.Set(letter, "textCodes", new[] { code + "_0" });
        }

        private static NpcLogicData s_Elder;

        /// <summary>The town's Elder: a greeting when first met, then his usual line, which on a festival day asks whether the player goes home.</summary>
        public static NpcLogicData Elder()
        {
            if (s_Elder) return s_Elder;
            s_Elder = ScriptableObject.CreateInstance<NpcLogicData>();
            s_Elder.name = "Elder";
            Wire.Set(s_Elder, "npcId", CharacterIds.Elder);
            Wire.Set(s_Elder, "favoriteFood", Items()[3]);
            Wire.Set(s_Elder, "chatAvatars", new Sprite[Enum.GetValues(typeof(FaceTextureOrder)).Length]);
            Wire.Set(s_Elder, "chatDataList", Array.ConvertAll((NpcInteractionResult[])Enum.GetValues(typeof(NpcInteractionResult)), ElderChat));
            Wire.Set(s_Elder, "npcPrefab", NpcPrefab(s_Elder));
            return s_Elder;
        }

        /// <summary>A town NPC's character: it walks, and the player finds it on the Npc layer.</summary>
        private static GameObject NpcPrefab(NpcLogicData data) => Host.Prefab(() =>
        {
            var npc = new GameObject("Npc-" + data.name, typeof(UnityEngine.AI.NavMeshAgent), typeof(Animator), typeof(CapsuleCollider));
            npc.layer = GameLayers.Npc;
            npc.tag = "Npc";
            Wire.Set(npc.AddComponent<NpcController>(), "_npcLogicData", data);
            npc.AddComponent<NpcMarriedController>();
            return npc;
        });

        private static NpcChatData ElderChat(NpcInteractionResult interaction)
        {
            var phase = Host.NewSerialized<NpcChatPhase>();
            Wire.Set(phase, "npcTextCodes", new[] { interaction == NpcInteractionResult.DefaultWaiting ? "waiting" : "hello" });
            var chat = Host.NewSerialized<NpcChatData>();
            Wire.Set(chat, "interactionReference", interaction);
            return Wire.Set(chat, "chatPhases", new[] { phase });
        }
    
        /// <summary>The glyph of each action's button on each pad family, put in place of the action's code in the HUD's key hints.</summary>
        public static GamepadSpriteKeys GamepadGlyphs()
        {
            var glyphs = ScriptableObject.CreateInstance<GamepadSpriteKeys>();
            glyphs.gamepadSpriteKeys = new[]
            {
                Glyph("[interaction]", "cross", "a", "b"),
                Glyph("[rebase]", "square", "x", "y"),
                Glyph("[rotate]", "triangle", "y", "x"),
                Glyph("[build]", "circle", "b", "a")
            };
            return glyphs;
        }

        private static GamepadSpriteKeys.GamepadSpriteKey Glyph(string code, string playStation, string xbox, string nintendo) => new GamepadSpriteKeys.GamepadSpriteKey
        {
            stringReplaceKey = code,
            dualshockKey = $"<sprite name=\"ps4_{playStation}\">",
            dualsenseKey = $"<sprite name=\"ps5_{playStation}\">",
            microsoftKey = $"<sprite name=\"xbox_{xbox}\">",
            nintendoKey = $"<sprite name=\"switch_{nintendo}\">"
        };
    }
}
