// The town's scene parts for trade and the NPCs' day: the trader's house (where he spawns), his bed and his stall.
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScenes
    {
        private static void BuildTown()
        {
            Point(Content.TraderHome, new Vector3(30f, 0f, 5f));
            Point(Content.TraderBed, new Vector3(32f, 0f, 5f));
            Point(Content.TraderWork, new Vector3(30f, 0f, -3f));
        }

        /// <summary>The chat window's NPC avatar image and its three answer buttons with their texts.</summary>
        private static void ChatParts(PlayerHud hud)
        {
            ((GameObject)Wire.Get(hud, "uiChatNpcAvatar")).AddComponent<Image>();
            Transform answers = ((GameObject)Wire.Get(hud, "uiChatAnswerWindow")).transform;
            GameObject[] buttons = Many<GameObject>("ChatAnswer", 3, answers);
            Wire.Set(hud, "uiChatAnswersOptionsBtn", buttons);
            Wire.Set(hud, "uiChatAnswersOptions", System.Array.ConvertAll(buttons, b => Many<TMPro.TextMeshProUGUI>("Text", 1, b.transform)[0]));
        }
    }
}
