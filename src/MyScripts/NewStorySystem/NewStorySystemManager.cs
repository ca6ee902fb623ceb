/*
 * Links the graph flow quest package to the game. It forwards quest updates, completions and boss
 * kills as static events, advances one quest when certain items are consumed, and removes quest
 * items from the inventory. Quest progress is read from the data of GraphFlowContainer objects,
 * whose quest and task states are compared against small integers such as 1 and 2. One instance is
 * kept in Instance, and its static events are how listeners such as NS_CustomNpcBehaviour react to
 * quest changes.
 */
using Cinemachine;
using Zalbeto.GraphFlow.Runtime;
using Zalbeto.GraphFlow.DataContainers;
using System;
using System.Collections.Generic;
using UnityEngine;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Challenges;
using MyScripts.Utilities;
using MyScripts.Platforms;
using MyScripts.GameDesign.NpcSystem;

namespace MyScripts.NewStorySystem
{
    /// <summary>
    /// Receive commands from the storage package and manage this new progress system.
    /// This class also stores all items required to manage a new story-base progress.
    /// 
    /// WARNING: key name should NEVER have '_' underscore char!
    /// </summary>
    public class NewStorySystemManager : MonoBehaviour
    {
        public static NewStorySystemManager Instance { get; private set; }
        /// <summary>
        /// Static events outlive any one object, so subscribers must remove their own handlers, as
        /// NS_CustomNpcBehaviour does in OnDisable.
        /// </summary>
        public static Action<string> NS_OnQuestUpdated;
        public static Action<string> NS_OnQuestCompleted;
        public static Action<string> NS_AddItemInMuseum;
        public static Action<string> NS_OnShowMiddleComics;
        public static Action NS_OnFinalBossKill;

        [Header("======== SYSTEMS")]
        [Tooltip("Manager for the new system.")]
        [SerializeField] private GraphFlowManager _graphFlowManager;

        [Header("======== QUESTS SETUP")]
        [SerializeField] private List<GraphFlowContainer> _mainQuestsList;
        [SerializeField] private List<GraphFlowBasicComponent> _mainQuestsBasicComponents;

        [Header("======== ITEMS REWARDS")]
        [SerializeField] private List<ItemData> _itemsRewards;

        /// <summary>
        /// Created in Start and reused for every consumed item; only its value changes.
        /// </summary>
        private NodeCallEventData customItemConsume;
        private GraphFlowData _questToPinCached;

        /// <summary>
        /// Quest reference container accessible from other scripts.
        /// </summary>
        public List<GraphFlowContainer> GetQuestList
        {
            get { return _graphFlowManager.questList; }
        }

        private void Awake()
        {
            // Unlike the platform managers, this one is not kept across scenes; a duplicate in the
            // same scene destroys itself.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
        }

        private void Start()
        {
            PrepareData();
        }

        private void OnEnable()
        {
            GameManager.NS_OnItemConsumed += OnItemConsumed;
        }

        private void OnDisable()
        {
            GameManager.NS_OnItemConsumed -= OnItemConsumed;
        }

        private void PrepareData()
        {
            customItemConsume = new NodeCallEventData();
            customItemConsume.key = "graphflow";
        }

        public void SaveNewStoryGame()
        {
            GraphFlowManager.SaveEvent?.Invoke();
        }

        /// <summary>
        /// Method to meet an NPC by calling it's related state change.
        /// </summary>
        /// <param name="npcCode">NPC unique code ID</param>
        public void CallMeetNpc(string npcCode)
        {
            Debug.Log("Meeting NPC " + npcCode);
            // npcCode must hold an integer; int.Parse throws a FormatException on any other text.
            int iNpcId = int.Parse(npcCode);
            RunNpcMeets();
        }
        private void RunNpcMeets()
        {

        }

        /// <summary>
        /// Called when a quest update has been fulfilled.
        /// </summary>
        public void CallQuestUpdated(string questData)
        {
            RunNpcMeets();
            // Listeners run synchronously, in subscription order, before this method returns.
            NS_OnQuestUpdated?.Invoke(questData);
        }

        /// <summary>
        /// The main quest is completed.
        /// </summary>
        public void CallQuestCompleted(string questData)
        {
            RunNpcMeets();
            NS_OnQuestCompleted?.Invoke(questData);
        }

        public bool CheckIfQuestExists(int questArrayId)
        {
            // A state above 0 counts as existing, and an index outside questList throws.
            return _graphFlowManager.questList[questArrayId].data.state > GraphFlowState.READY;
        }

        /// <summary>
        /// When a key item has been consumed.
        /// </summary>
        private void OnItemConsumed(ItemData item)
        {
            // The key is built from the item's localization id, so an item with id apple gives
            // consumeItem_apple. This relies on PrepareData having run in Start, while the event
            // is already hooked in OnEnable.
            customItemConsume.value = "consumeItem_" + item.GetLocalizationNameId;

            // remote basic trigger to play
            if (_mainQuestsList[1].data.state < GraphFlowState.DONE)
            {
                // is this the apple?
                if (_mainQuestsList[1].data.taskStackDataList[1].state == GraphFlowState.STACK_ACTIVE &&
                    customItemConsume.value == "consumeItem_apple")
                {
                    _mainQuestsBasicComponents[1].Play();
                }
                // is this the bottle?
                else if (_mainQuestsList[1].data.taskStackDataList[2].state == GraphFlowState.STACK_ACTIVE &&
                    customItemConsume.value == "consumeItem_bottleWithWater")
                {
                    _mainQuestsBasicComponents[1].Play();
                }
            }
        }

        /// <summary>
        /// Remove a set of key items from the inventory.
        /// </summary>
        public void RemoveItemsForQuest(ItemDataQuantity[] itemsRequired)
        {
            Debug.Log(String.Format("Trying to remove {0} items from current quest ... ", itemsRequired.Length));
            // InventoryTryDeleteItem is called once per entry with its item id and quantity, and
            // any result it returns is not checked.
            for (int d = 0; d < itemsRequired.Length; d++)
            {
                GameManager.Instance.InventoryTryDeleteItem(itemsRequired[d].TheItem.GetItemDataId, itemsRequired[d].Quantity, false);
            }
        }

        public void FinalBossKill()
        {
            NS_OnFinalBossKill?.Invoke();
        }

        #region Language System

        public string Language_GetItemName(string txtId, bool isSuperSeed = false)
        {
            string response = CoreManager.Instance.GetLanguageInfo.Language_GetItemNameText(txtId);

            // The prefix is added only to non-empty text, so a super seed with missing text
            // returns the fallback.
            if (isSuperSeed && !string.IsNullOrEmpty(response))
            {
                response = "SUPER " + response;
            }

            if (!string.IsNullOrEmpty(response))
            {
                return response;
            }

            return "NO ITEM TEXT ID";
        }

        public string Language_GetItemDescription(string txtId)
        {
            // Returns a fixed marker when the language lookup gives null or empty text.
            string response = CoreManager.Instance.GetLanguageInfo.Language_GetItemDescriptionText(txtId);
            if (!string.IsNullOrEmpty(response))
            {
                return response;
            }

            return "NO ITEM DESCR ID";
        }

        #endregion
    }
}
