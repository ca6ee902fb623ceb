/*
 * Copies live game state into GraphFlow's GameContentContainer and starts dialogue graphs for
 * characters. Other code requests a conversation by CharacterIds through the static PlayNPC and
 * PlayNormal delegates. PlayNPC looks up the graph in npcList, while PlayNormal plays the graph it
 * is given, and both convert the id to NPCTypes and pass the end callback on. While the story gate
 * allows it, a coroutine refreshes the player name, spouse, special day, held gift, time of day
 * and inventory every half second. Basic events with the key "reward" are only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;
using UnityEngine.UI;

namespace Zalbeto.GraphFlow.Runtime
{
    public class InjectionGameplay : MonoBehaviour
    {
        public GameContentContainer gameContentContainer;
        public Button buttonSaveGame;

        // This class list all npc and their relative graphflow container
        [Serializable]
        public class NPCList
        {
            /// <summary>
            /// OnPlayNPC uses FirstOrDefault on this field, so if two entries share a type, only
            /// the first entry's graph is ever played.
            /// </summary>
            public GameContentContainer.NPCTypes type;
            public GraphFlowContainer graphFlowContainer;
        }

        /// <summary>
        /// These are static delegates shared by every instance, so each enabled InjectionGameplay
        /// adds its handler. When no instance is enabled the delegate is null, and invoking it
        /// without a null check throws.
        /// </summary>
        public static Action<CharacterIds, Action> PlayNPC;
        public static Action<CharacterIds, GraphFlowContainer, Action> PlayNormal;
        public List<NPCList> npcList;

        void OnEnable()
        {
            // Pairing these additions with the removals in OnDisable stops the static delegates
            // from calling into a disabled or destroyed component.
            PlayNPC += OnPlayNPC;
            PlayNormal += OnPlayNormal;
            GraphFlowContainer.CallBasicEvent += OnBasicEvent;
        }

        void OnDisable()
        {
            PlayNPC -= OnPlayNPC;
            PlayNormal -= OnPlayNormal;
            GraphFlowContainer.CallBasicEvent -= OnBasicEvent;
        }

        void Start()
        {
            // Unlike InjectionDialogue, this gate treats a missing CoreManager as running and
            // blocks only when CoreManager exists and reports the new story not running.
            if (CoreManager.Instance != null && !CoreManager.Instance.IsNewStoryRunning) return;

            StartCoroutine(UpdateRoutine());
        }

        void OnPlayNPC(CharacterIds npcId, Action endCallback)
        {
            if (CoreManager.Instance != null && !CoreManager.Instance.IsNewStoryRunning) return;

            GameContentContainer.NPCTypes npcType = ConvertToNPCTypes(npcId);
            // If no entry matches, nothing plays and endCallback is never invoked, so callers
            // waiting on it get no notification.
            var js = npcList.FirstOrDefault(x => x.type == npcType);
            if (js != null)
            {
                Debug.Log($"GraphFlow NS starting chat with {npcId}...");
                js.graphFlowContainer.Play(npcType, endCallback);
            }
        }

        void OnPlayNormal(CharacterIds npcId, GraphFlowContainer graph, Action endCallback)
        {
            if (CoreManager.Instance != null && !CoreManager.Instance.IsNewStoryRunning) return;

            GameContentContainer.NPCTypes npcType = ConvertToNPCTypes(npcId);
            // A null graph likewise skips playback without calling endCallback.
            if (graph != null)
            {
                Debug.Log($"GraphFlow NS starting chat on normal - NPC {npcId}...");
                graph.Play(npcType, endCallback);
            }
        }

        IEnumerator UpdateRoutine()
        {
            while (true)
            {
                // The wait comes before the updates, so the container holds its previous values
                // for the first half second after Start.
                yield return new WaitForSeconds(0.5f);
                UpdatePlayerName();
                UpdateMarried();
                UpdateSpecialDay();
                UpdateEquipped();
                UpdateDayTime();
                UpdateItemInventoryList();
            }
        }

        void UpdateItemInventoryList()
        {
            gameContentContainer.ConvertPlayerInventoryToGameContent();
        }

        void UpdateDayTime()
        {
            // The old value is captured before the refresh so that the transition into morning can
            // be detected.
            GameContentContainer.DayTimeTypes dayTime = gameContentContainer.dayTime;
            if (GameManager.Instance == null) return;
            gameContentContainer.dayTime = ConvertToDayTime(GameManager.Instance.GetCurrentTime);
            // The reset fires only when the stored value changes into Morning. For example, a tick
            // at time 4 (Evening) followed by one at 6 (Morning) fires it once, and later ticks at
            // 7 and 8 do not.
            if ((gameContentContainer.dayTime != dayTime) && gameContentContainer.dayTime == GameContentContainer.DayTimeTypes.Morning)
            {
                GraphFlowContainer.ResetDailyInteraction?.Invoke();
            }
        }

        void UpdateEquipped()
        {
            if (GameManager.Instance == null) return;
            if (GameManager.Instance.GetLocalPlayerController == null) return;
            var localEquippedItem = GameManager.Instance.GetLocalPlayerController.GetItemOnHandsInUse;
            // An empty hand is treated as notGift, which converts to EquippedTypes.None.
            gameContentContainer.equipped = ConvertToEquipped(localEquippedItem == null ? GiftPackageType.notGift : localEquippedItem.GetGiftPackageType);
        }

        void UpdateSpecialDay()
        {
            if (GameManager.Instance == null) return;
            // A running event that has no matching special day, such as Event_NpcBirthday,
            // Event_Christmas or Event_NewYear, still converts to None.
            if (MyScripts.GameDesign.GameEvents.GameEventsManager.Instance.IsEventRunning)
                gameContentContainer.specialDay = ConvertToSpecialDay(MyScripts.GameDesign.GameEvents.GameEventsManager.Instance.GetGameEventOfTheDay.EventType);
            else gameContentContainer.specialDay = GameContentContainer.SpecialDayTypes.None;
        }

        void UpdatePlayerName()
        {
            if (GameManager.Instance == null) return;
            gameContentContainer.PlayerName = GameManager.Instance.GetSavedDataPlayer.GetPlayerDataName;
        }

        void UpdateMarried()
        {
            if (GameManager.Instance == null) return;
            gameContentContainer.married = ConvertToNPCTypes(GameManager.Instance.GetSavedDataPlayer.GetMarriedToNpc);
        }
        
        /// <summary>
        /// PlayerCharacter, PlayerParents and any unlisted id all become None. OnPlayNPC would then
        /// play whichever npcList entry is typed None, if one exists.
        /// </summary>
        GameContentContainer.NPCTypes ConvertToNPCTypes(CharacterIds npcId)
        {
            switch (npcId)
            {
                case CharacterIds.PlayerCharacter: return GameContentContainer.NPCTypes.None;
                case CharacterIds.Trader: return GameContentContainer.NPCTypes.Jordan;
                case CharacterIds.Herbalist: return GameContentContainer.NPCTypes.Ivy;
                case CharacterIds.Witch: return GameContentContainer.NPCTypes.Hermi;
                case CharacterIds.Mechanic: return GameContentContainer.NPCTypes.Tony;
                case CharacterIds.Elder: return GameContentContainer.NPCTypes.Tala;
                case CharacterIds.Captain: return GameContentContainer.NPCTypes.Jack;
                case CharacterIds.Beggar: return GameContentContainer.NPCTypes.John;
                case CharacterIds.Doctor: return GameContentContainer.NPCTypes.Elizabeth;
                case CharacterIds.Professor: return GameContentContainer.NPCTypes.Samwell;
                case CharacterIds.StudentFemale: return GameContentContainer.NPCTypes.Alina;
                case CharacterIds.StudentMale: return GameContentContainer.NPCTypes.Chaves;
                case CharacterIds.Guard: return GameContentContainer.NPCTypes.Diana;
                case CharacterIds.PubOwner: return GameContentContainer.NPCTypes.Gump;
                case CharacterIds.Fisherman: return GameContentContainer.NPCTypes.Bubba;
                case CharacterIds.Artist: return GameContentContainer.NPCTypes.Elisa;
                case CharacterIds.Pilot: return GameContentContainer.NPCTypes.Pilot;
                case CharacterIds.PlayerParents: return GameContentContainer.NPCTypes.None;
                case CharacterIds.Lighthouse: return GameContentContainer.NPCTypes.Lighthouse;
                case CharacterIds.Pirate: return GameContentContainer.NPCTypes.Pirate;
                default: return GameContentContainer.NPCTypes.None;
            }
        }

        GameContentContainer.SpecialDayTypes ConvertToSpecialDay(GameEventType gameEventType)
        {
            switch (gameEventType)
            {
                case GameEventType.Event_NpcBirthday: return GameContentContainer.SpecialDayTypes.None;
                case GameEventType.Event_Halloween: return GameContentContainer.SpecialDayTypes.Halloween;
                case GameEventType.Event_OceanDay: return GameContentContainer.SpecialDayTypes.OceanDay;
                case GameEventType.Event_TownAnniversary: return GameContentContainer.SpecialDayTypes.TownAnniversary;
                case GameEventType.Event_TownFestival: return GameContentContainer.SpecialDayTypes.TownFestival;
                case GameEventType.Event_Christmas: return GameContentContainer.SpecialDayTypes.None;
                case GameEventType.Event_NewYear: return GameContentContainer.SpecialDayTypes.None;
                case GameEventType.Event_Wedding: return GameContentContainer.SpecialDayTypes.Wedding;
                default: return GameContentContainer.SpecialDayTypes.None;
            }
        }

        GameContentContainer.EquippedTypes ConvertToEquipped(GiftPackageType giftPackageType)
        {
            switch (giftPackageType)
            {
                case GiftPackageType.notGift: return GameContentContainer.EquippedTypes.None;
                case GiftPackageType.gift_candy: return GameContentContainer.EquippedTypes.Candy;
                case GiftPackageType.gift_toy: return GameContentContainer.EquippedTypes.Toy;
                case GiftPackageType.gift_clothes: return GameContentContainer.EquippedTypes.Clothes;
                case GiftPackageType.gift_flowers: return GameContentContainer.EquippedTypes.Flowers;
                default: return GameContentContainer.EquippedTypes.None;
            }
        }

        /// <summary>
        /// The bounds are asymmetric: exactly 5 gives Evening, 5.5 gives Morning, 12 gives
        /// Afternoon, and 18 and later give Evening again, as do all times up to 5.
        /// </summary>
        GameContentContainer.DayTimeTypes ConvertToDayTime(float currentTime)
        {
            if (currentTime > 5 && currentTime < 12) return GameContentContainer.DayTimeTypes.Morning;
            if (currentTime >= 12 && currentTime < 18) return GameContentContainer.DayTimeTypes.Afternoon;
            return GameContentContainer.DayTimeTypes.Evening;
        }

        void OnBasicEvent(string key, object value)
        {
            if (CoreManager.Instance != null && !CoreManager.Instance.IsNewStoryRunning) return;

            if (key == "reward")
            {
                // In this handler, a reward event only produces a log line with the amount and
                // changes no game state.
                NodeRewardData rewardData = value as NodeRewardData;
                Debug.Log($"ADD REPUTATION {rewardData.amount}");
            }
        }
    }
}
