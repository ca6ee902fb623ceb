// The letters the HUD's Messages window lists, as their asset files would hold them.
using MyScripts.GameCore;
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
    }
}
