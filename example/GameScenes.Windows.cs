// The global map's parts that the HUD's windows read: the letters in the world, the Elder in the town, the closed tutorial window, event prompt and level-up windows, the interaction key hint, and the rows of the relationships, finance, staff and sailing windows.
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameEvents;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScenes
    {
        /// <summary>Each letter lies by the house as a prop that is read; the windows get one row per character, transaction, staff member and destination.</summary>
        private static void BuildWindows(PlayerHud hud, GameManager game)
        {
            // The tutorial window opens when a message comes, the event's prompt when the Elder asks, the level-up windows on a new level or skill level.
            ((GameObject)Wire.Get(Wire.Get(game, "tutorialManager"), "_tutorialWindow")).SetActive(false);
            foreach (string closed in new[] { "_uiGameEventPrompt", "uiNewLevelUpWindow", "uiNewSkillLvUpWindow" }) ((GameObject)Wire.Get(hud, closed)).SetActive(false);
            var events = (GameEventsManager)Wire.Get(game, "_gameEventsManager");
            var letters = new GameObject[Content.Letters().Length];
            for (int i = 0; i < letters.Length; i++)
            {
                letters[i] = new GameObject(Content.Letters()[i].name, typeof(BoxCollider));
                letters[i].layer = GameLayers.Prop;
                letters[i].transform.position = new Vector3(8f - 2f * i, 0f, 22f);
                var chat = Host.NewSerialized<PropChatData>();
                Wire.Set(chat, "messageDataRef", Content.Letters()[i]);
                Wire.Set(Wire.Set(letters[i].AddComponent<InteractionHandler>(), "_interactionType", InteractionType.StartChat), "_propChatData", chat);
            }
            Wire.Set(events, "_lettersList", Content.Letters());
            Wire.Set(events, "_letterObjects", letters);

            // The Elder stands in the town square, in the town's NPC list at his id.
            var npcs = UnityEngine.Object.FindObjectOfType<NpcManager>();
            var npcList = (List<NpcLogicData>)Wire.Get(npcs, "npcList");
            var spawns = new List<Transform>((Transform[])Wire.Get(npcs, "npcSpawnStart"));
            while (npcList.Count <= (int)CharacterIds.Elder) npcList.Add(null);
            while (spawns.Count < npcList.Count) spawns.Add(Point("NpcSpawn-" + (CharacterIds)spawns.Count, Vector3.zero));
            npcList[(int)CharacterIds.Elder] = Content.Elder();
            spawns[(int)CharacterIds.Elder].position = new Vector3(20f, 0f, 5f);
            Wire.Set(npcs, "npcSpawnStart", spawns.ToArray());
            // The chat window shows the speaker's picture.
            ((GameObject)Wire.Get(hud, "uiChatNpcAvatar")).AddComponent<Image>();
            // The game scene follows the input in use, as the main menu does; the interaction prompt shows the interaction key, or the pad's button when a gamepad is used.
            new GameObject("GamepadPlatformSetter", typeof(GamepadPlatformSetter));
            var interactKey = new GameObject("InteractKey", typeof(RectTransform));
            interactKey.transform.SetParent(((GameObject)Wire.Get(hud, "uiInteractWindow")).transform, false);
            Placeholders.Fill(Wire.Set(interactKey.AddComponent<UiDisplayInputKey>(), "_showInteraction", true));

            UiNpcRelationshipBtn[] relationships = Many<UiNpcRelationshipBtn>("Relationship", Enum.GetValues(typeof(CharacterIds)).Length, hud.transform);
            Array.ForEach(relationships, r => Placeholders.Fill(r));
            Wire.Set(hud, "uiNpcRelationshipsList", relationships);

            int transactions = Enum.GetValues(typeof(FinanceTransaction)).Length;
            var finance = (UiFinanceData)Wire.Get(hud, "uiFinanceData");
            finance.Daily = Many<TextMeshProUGUI>("FinanceDaily", transactions, hud.transform);
            finance.Monthly = Many<TextMeshProUGUI>("FinanceMonthly", transactions, hud.transform);
            finance.Yearly = Many<TextMeshProUGUI>("FinanceYearly", transactions, hud.transform);

            // One staff row per member that can be hired.
            int staffRows = ((StaffManager)Wire.Get(game, "_staffManager")).GetMaxStaff;
            var staff = (UiStaffData)Wire.Get(hud, "_uiStaffData");
            staff.StaffObj = Many<GameObject>("Staff", staffRows, hud.transform);
            staff.StaffName = Many<TextMeshProUGUI>("StaffName", staffRows, hud.transform);
            staff.StaffSalary = Many<TextMeshProUGUI>("StaffSalary", staffRows, hud.transform);
            staff.StaffRole = Many<TextMeshProUGUI>("StaffRole", staffRows, hud.transform);
            staff.StaffDropdown = Many<TMP_Dropdown>("StaffJob", staffRows, hud.transform);
            staff.StaffFireButton = Many<Button>("StaffFire", staffRows, hud.transform);
            for (int i = 0; i < staffRows; i++)
            {
                int row = i;
                staff.StaffFireButton[i].onClick.AddListener(() => hud.Staff_FireStaff(row));
            }

            GameObject[] destinations = Many<GameObject>("SailingDestination", (int)WorldScenesAndPoints.Lobby01, hud.transform);
            Array.ForEach(destinations, d => Placeholders.Fill(Placeholders.Fill(d.AddComponent<Button>()).gameObject.AddComponent<UiButtonAnimator>()).gameObject.AddComponent<Animator>());
            Wire.Set(hud, "uiSailingDestinations", destinations);
        }
    }
}
