using System.Collections.Generic;
using System.Linq;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Items;
using MyScripts.Multiplayer;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    /// <summary>
    /// Manager of all quests. (Responsible to add, complete and fail missions).
    /// </summary>
    public class QuestManager : JokerBehaviour
    {
        // MAIN SETUP
        [Header("======== SETUP DATA")]
        [SerializeField] private GameManager gameManager;
        [Tooltip("Place where initial quests prefabs will spawn to")]
        [SerializeField] private Transform questInitialSpawnParent;
        /// <summary> List with all quest data. </summary>
        [Tooltip("DO NOT CHANGE THIS MANUALLY. List of quests to be spawned/created.")]
        [SerializeField, ReadOnly] private List<QuestData> questsList;


        // CUSTOM CASE
        [Header("======== CUSTOM CASES")]
        [Tooltip("Quest required to be finished before the open quests, for this character, start happening.")]
        [SerializeField] private QuestData _questReqForCaptain;
        [Tooltip("Quest required to be finished before the open quests, for this character, start happening.")]
        [SerializeField] private QuestData _questReqForElder;
        [Tooltip("Quest that will run at the beginning of the game (or if the player does not have it).")]
        [SerializeField] private QuestData[] _startingQuests;
        
        // PREFABS SPAWN POINTS
        [Tooltip("Custom spawn points for quests prefabs.")]
        [SerializeField] private Transform[] _prefabsSpawnPoints;

        
        // MULTIPLAYER
        [Header("======== MULTIPLAYER")] 
        [Tooltip("To work online.")]
        [SerializeField] private MultiplayerMatch _multiplayerMatch;
        [Tooltip("Other players will request a quest interaction when creating.")]
        [SerializeField, ReadOnly] private bool _multiplayerQuestWaitingRequest;
        
        // ======== GETTERS STUFFS ========
        /// <summary> The instance of this class. </summary>
        public static QuestManager Instance { get; private set; }
        
        private void Awake()
        {
            // Check if instance already exists.
            if (Instance != null)
            {
                // Destroy this current duplicated Singleton.
                Destroy(gameObject);
                return;
            }
            
            // Set this object as the Singleton instance.
            Instance = this;
        }
        
        /// <summary> Will check all quests available and run the one the player should run. </summary>
        /// <param name="savedData">Saved data for this.</param>
        public void CheckAllQuests(SaveDataWorld savedData)
        {
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                gameManager.Game_QuestsInitialChecked();
                return;
            }
            #endregion
            
            // Run all saved quests.
            for (int i=0; i<questsList.Count; i++)
            {
                // Check if this quests was completed.
                var quest = savedData.GetQuestsList.Find(x => x.GetQuestId == questsList[i].GetQuestId);

                bool hasCompleted = quest != null && quest.IsCompleted;
                if (!hasCompleted)
                {
                    #region Check if the quest is from a specific game version.
                    // If this is demo version
                    if (IsGameDemo)
                    {
                        // If we ARE on demo version and this quest is not available for demo, continue.
                        if (!questsList[i].DemoAvailable) continue;
                    }
                    // If we are on FULL GAME but this quest is for DEMO only.
                    else
                    {
                        // Then continue to the next one.
                        if (questsList[i].OnlyWorksForDemo) continue;
                    }
                    #endregion
                    
                    #region Check if this is for multiplayer or single player and only this.
                    // Check if we are in an online match.
                    if (IsMultiplayer)
                    {
                        if (!questsList[i].IsMultiplayerAvailable) continue;
                    }
                    else
                    {
                        if (questsList[i].IsMultiplayerOnly) continue;
                    }
                    #endregion
                        
                    // Check if this kind of quest has any prefab running initially.
                    if (questsList[i].GetInitialPrefabData != null)
                        Instantiate(questsList[i].GetInitialPrefabData, questInitialSpawnParent); // Instantiate
                }
            }
            
            // Check for starting quests.
            for (int i=0; i<_startingQuests.Length; i++)
            {
                // If player HAS NOT this quest yet.
                if (!gameManager.Quest_CheckIfHasQuestAdded(_startingQuests[i].GetQuestId))
                {
                    // Check for multiplayer.
                    if (IsMultiplayer)
                    {
                        if (!_startingQuests[i].IsMultiplayerAvailable)
                            continue;
                    }
                    
                    // Add it in the quests list.
                    gameManager.Quest_CreateSideQuest(_startingQuests[i]);
                }
            }
            
            // Call the initial quest checked.
            gameManager.Game_QuestsInitialChecked();
        }
        
        /// <summary>
        /// Add quest to list of existing quests. 
        /// </summary>
        /// <param name="questToAdd">Quest to be added in the list.</param>
        public bool AddItemToList(QuestData questToAdd)
        {
            // Check if this item is already registered.
            if (questsList.Any(t => t.GetQuestId == questToAdd.GetQuestId)) return false;

            
            questsList.Add(questToAdd);
            return true;
        }
        
        /// <summary> Clean up the list of quests existing to keep only the ones existing and keep consistency. </summary>
        public void CleanListForMissingQuests()
        {
            // Run all items.
            for (int i=0; i<questsList.Count; i++)
            {
                // Check for the missing item.
                if (questsList[i] == null)
                {
                    Debug.Log("Found missing quest, removing from list.");
                    // Then remove it.
                    questsList.RemoveAt(i);
                    i--;
                }
            }
        }
        
        /// <summary>
        /// This will reset every single quest id in our quest list. Useful when one deletes one item and you want to organize everything in order.
        /// </summary>
        /// <returns>Return the list of items id. If you tried to call it without any item, it will return 0.</returns>
        public int ResetAllQuestIds()
        {
            int currentId = 0;
            
            // Run all items.
            for(int i=0; i<questsList.Count; i++)
            {
                // Set a new id.
                questsList[i].SetUniqueId(currentId);
                currentId++;
            }
            
            return currentId;
        }
        
        /// <summary> Return the quest from the list of quests by receiving its id. </summary>
        /// <param name="questId">Id of the selected quest.</param>
        /// <returns>The quest with this id, or null if none was found.</returns>
        public QuestData GetQuestBasedOnId(int questId)
        {
            return questsList.Find(x => x.GetQuestId == questId);
        }
        
        /// <summary> Return a new quest randomly from a list of characters. </summary>
        /// <param name="listOfActiveQuests">List of quests that should not be added because they are already active.</param>
        /// <returns>The quest returned.</returns>
        public QuestData GetRandomOpenQuest(List<QuestSaveData> listOfActiveQuests)
        {
            // Get the list of npcs interacted.
            var npcSavedInteracted = gameManager.GetSavedDataWorld.GetNpcInteractedList;
            
            List<QuestData> randomList = new List<QuestData>();
            
            // Filter just the open quests.
            for (int i=0; i<questsList.Count; i++)
            {
                // Check if is an open quest.
                if (questsList[i].GetQuestType == QuestType.OpenQuest)
                {
                    // Custom case for captain.
                    if (questsList[i].GetCharacterId == CharacterIds.Captain)
                    {
                        // Have to complete some quests already.
                        if (!GameManager.Instance.Quest_CheckIfHasQuestCompleted(_questReqForCaptain.GetQuestId)) continue;
                    }
                    
                    // Custom case for elder.
                    if (questsList[i].GetCharacterId == CharacterIds.Elder)
                    {
                        // Have to complete some quests already.
                        if (!GameManager.Instance.Quest_CheckIfHasQuestCompleted(_questReqForElder.GetQuestId)) continue;
                    }
                    
                    //Check if the player is married and if the npc is available to be interacted.
                    // Check if is waiting wedding or married.
                    if (gameManager.GetSavedDataPlayer.IsMarried || gameManager.GetSavedDataPlayer.IsWaitingWedding)
                        // Then check for meeting the partner.
                        if (gameManager.GetSavedDataPlayer.GetMarriedToNpc == questsList[i].GetCharacterId) continue;
                    
                    // Check if this NPC was already met.
                    if (!npcSavedInteracted.Any(t => t.GetNpcId == questsList[i].GetCharacterId))
                        continue;
                    
                    // Cache quest.
                    randomList.Add(questsList[i]);
                }
            }

            if (randomList.Count > 0)
            {
                // Remove all items from active quests.
                for (int i = 0; i < listOfActiveQuests.Count; i++)
                {
                    for (int j=0; j<randomList.Count; j++)
                    {
                        // Check for the same item that is still running.
                        if (randomList[j].GetQuestId == listOfActiveQuests[i].GetQuestId && !listOfActiveQuests[i].IsCompleted)
                        {
                            // And remove from list.
                            randomList.RemoveAt(j);
                            break;
                        }
                    }
                }
                
                // Just check again.
                if (randomList.Count > 0)
                {
                    // Get a random item.
                    int rnd = Random.Range(0, randomList.Count);
            
                    return randomList[rnd];
                }
            }
            
            return null;
        }
        
        /// <summary> Return a side quest linked to a specific NPC. </summary>
        /// <param name="npcId">NPC reference id.</param>
        /// <param name="interactionResult">Result of interaction to be sure to return the correct quest.</param>
        /// <returns>The quest related to an npc interaction.</returns>
        public QuestData GetSideQuestByNpc(CharacterIds npcId, NpcInteractionResult interactionResult)
        {
            // Run all saved quests.
            for (int i=0; i<questsList.Count; i++)
            {
                QuestData questData = questsList[i];
                
                // Check valid side quest for this person.
                if (IsMultiplayer)
                {
                    if (!questData.IsMultiplayerAvailable) continue;
                }
                
                // Check.
                if (questData.GetCharacterId == npcId && 
                    questData.GetQuestType == QuestType.SideQuest &&
                    interactionResult >= questData.GetInteractionPhase &&
                    !gameManager.Quest_CheckIfHasQuestCompleted(questData.GetQuestId))
                {
                    return questData;
                }
            }
            
            return null;
        }
        
        /// <summary> Return the spawn point based on id. </summary>
        /// <param name="spawnPointId">Spawn point ID.</param>
        /// <returns>Return the spawn point from these quest stuffs.</returns>
        public Transform GetPrefabsSpawnPoints(int spawnPointId)
        {
            if (spawnPointId >= _prefabsSpawnPoints.Length)
            {
                Debug.LogError($"QuestManager ERROR: wrong prefab spawn point ID!");
                return null;
            }

            return _prefabsSpawnPoints[spawnPointId];
        }

        
        /// <summary> If a quest request from other players is being waited. </summary>
        public bool IsMultiplayerQuestWaitingRequest => _multiplayerQuestWaitingRequest;

        /// <summary> To cancel quest waiting request. </summary>
        public void MultiplayerCancelWaitingRequest()
        {
            _multiplayerQuestWaitingRequest = false;
        }
        
        /// <summary> Call this from the quest object to be created in online for other players. </summary>
        public void Online_CreateOpenQuest(int questListId, int questNewId, int phaseId, int propIdToReference)
        {
            // If not Multiplayer
            if (!IsMultiplayer) return;
            
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                return;
            }
            #endregion
            
            _multiplayerMatch.Send_Quest_CreateOpenQuest(questListId, questNewId, phaseId, propIdToReference);
        }
        
        /// <summary> Activate open quest on selected player. </summary>
        public void Online_ActivateOpenQuest(int questIdReference, int questPhaseId, int propOwnedId)
        {
            // Mark for avoiding quest changing.
            _multiplayerQuestWaitingRequest = true;
            
            // If not Multiplayer
            if (!IsMultiplayer) return;
            
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                return;
            }
            #endregion
            
            _multiplayerMatch.Send_Quest_ActivateOpenQuest(questIdReference, questPhaseId, propOwnedId);
        }
        
        /// <summary> Network function to all players. </summary>
        public void Online_ActivateOtherQuests(int questIdReference, int questPhaseId, int propOwnedId, bool askItemsForQuest, bool lockNpcToWaitForAction, bool completeWhenTalkToNpc, bool talkNpcAndComplete)
        {
            // Mark for avoiding quest changing.
            _multiplayerQuestWaitingRequest = true;
            
            // If not Multiplayer
            if (!IsMultiplayer) return;
            
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                return;
            }
            #endregion
            
            _multiplayerMatch.Send_Quest_ActivateOtherQuests(questIdReference, questPhaseId, propOwnedId, askItemsForQuest, lockNpcToWaitForAction, completeWhenTalkToNpc, talkNpcAndComplete);
        }
        
        /// <summary> Network function to finish quest phase. </summary>
        public void Online_Quest_FinishPhase(int questIdReference, int questPhaseId)
        {
            // Mark for avoiding quest changing.
            _multiplayerQuestWaitingRequest = true;
            
            // If not Multiplayer
            if (!IsMultiplayer) return;
            
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                return;
            }
            #endregion
            
            _multiplayerMatch.Send_Quest_FinishPhase(questIdReference, questPhaseId);
        }
        
        /// <summary> Network function to cancel quest. </summary>
        public void Online_Quest_CancelQuest(int questIdReference, int questPhaseId, bool showUiMsg)
        {
            // Mark for avoiding quest changing.
            _multiplayerQuestWaitingRequest = true;
            
            // If not Multiplayer
            if (!IsMultiplayer) return;
            
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                return;
            }
            #endregion
            
            _multiplayerMatch.Send_Quest_CancelQuest(questIdReference, questPhaseId, showUiMsg);
        }
        
        /// <summary> Just add the quest network for other players. </summary>
        public void Online_Quest_JustAddQuest(int questIdReference, int questPhaseId)
        {
            // Mark for avoiding quest changing.
            _multiplayerQuestWaitingRequest = true;
            
            // If not Multiplayer
            if (!IsMultiplayer) return;
            
            _multiplayerMatch.Send_Quest_SimpleAdd(questIdReference, questPhaseId);
        }
    }
}
