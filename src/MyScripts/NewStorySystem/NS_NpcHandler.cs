/*
 * Drives the position and visibility of several scene NPCs from quest progress. When the game is
 * ready, and again on each quest completed or updated event, it matches objects tagged Npc to the
 * configured list by id and runs the CheckQuest coroutine. For each list entry, that coroutine
 * first applies the lock entries, switching the NPC object on or off. It then walks the move
 * entries and hands the first one that applies to the NPC controller as a quest tracker, clearing
 * all trackers when none applies. Calls closer together than 0.3 seconds are postponed, and short
 * waits between steps let late characters be found.
 */
using System.Collections;
using System.Collections.Generic;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Quests;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.NewStorySystem
{
    public class NS_NpcHandler : MonoBehaviour
    {
        [Header("======== TESTS")]
        [SerializeField] private bool _enableDebug;
        [Header("======== SETUP")]
        [SerializeField] private List<NS_NpcDataHelper> _npcList;
        
        /// <summary>
        /// Time of the last CheckQuest run that passed the throttle; set in Start and again by each
        /// accepted run.
        /// </summary>
        private float _lastTimeCheckQuestCalled;
        
        #region UNITY FUNCTIONS
        
        private void OnEnable()
        {
            GameManager.OnGameReadyToPlay += PrepareCall;
            NewStorySystemManager.NS_OnQuestCompleted += CallCheckQuest;
            NewStorySystemManager.NS_OnQuestUpdated += CallCheckQuest;
        }
        
        private void OnDisable()
        {
            GameManager.OnGameReadyToPlay -= PrepareCall;
            NewStorySystemManager.NS_OnQuestCompleted -= CallCheckQuest;
            NewStorySystemManager.NS_OnQuestUpdated -= CallCheckQuest;
        }

        private void Start()
        {
            _lastTimeCheckQuestCalled = Time.time;
        }
        
        /// <summary>
        /// Editor-side refresh of each entry's display label from its id.
        /// </summary>
        private void OnValidate()
        {
            for (int i = 0; i < _npcList.Count; i++)
            {
                _npcList[i].AliasForEditor = _npcList[i].NpcId.ToString();
            }
        }

        #endregion
        
        #region INNER METHODS

        private void PrepareCall()
        {
            if (!CoreManager.Instance.IsNewStoryRunning) return;
            
            // Searching first means CheckQuest normally finds controllers already matched and
            // skips its retry searches.
            SearchNpcs();
            StartCoroutine(nameof(CheckQuest));
        }

        /// <summary>
        /// Gives each tagged object to the first list entry that has no controller yet and the same
        /// id. Entries already filled are skipped, so repeated calls only fill gaps, and objects
        /// matching no entry are ignored.
        /// </summary>
        private void SearchNpcs()
        {
            // Search for the NPC controller
            GameObject[] tempGoList = GameObject.FindGameObjectsWithTag("Npc");
            foreach (GameObject _go in tempGoList)
            {
                NpcController _npc = _go.GetComponent<NpcController>();
                for (int i = 0; i < _npcList.Count; i++)
                {
                    if (_npcList[i].NpcController == null)
                    {
                        if (_npcList[i].NpcId == _npc.GetNpcIdType)
                        {
                            _npcList[i].NpcController = _npc;
                            break;
                        }
                    }
                }
            }
        }

        private void EventRunning()
        {
            
        }
        
        /// <summary>
        /// The string argument from the quest events is not used; each event starts a fresh
        /// CheckQuest.
        /// </summary>
        private void CallCheckQuest(string ignored)
        {
            StartCoroutine(nameof(CheckQuest));
        }
        
        private IEnumerator CheckQuest()
        {
            if (!CoreManager.Instance.IsNewStoryRunning) yield break;
            
            // Time check - To avoid too many checks
            if (_lastTimeCheckQuestCalled > 0)
            {
                // Example: a run accepted at t=10.0 and an event at t=10.1 gives 0.1 < 0.3, so
                // this call waits until 10.6 and starts a new CheckQuest, which then passes. When
                // the stored time is 0, the throttle is skipped.
                if (Time.time - _lastTimeCheckQuestCalled < 0.3f)
                {
                    if (_enableDebug)
                    {
                        Debug.Log($"Canceling checking quest because of elapsed time {Time.time}");
                    }

                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(nameof(CheckQuest));
                    yield break;
                }
            }

            // Stamped before the waits below, so events arriving while this run is still working
            // are throttled against its start time.
            _lastTimeCheckQuestCalled = Time.time;
            
            if (_enableDebug)
            {
                Debug.Log($"Checking quest in {this}");
            }
            
            // To let all characters load...
            yield return new WaitForSeconds(0.2f);
            
            // Entries are handled one after another with pauses between steps, so n entries take
            // at least 0.2 + 0.4n seconds.
            for (int i = 0; i < _npcList.Count; i++)
            {
                // Enable / Disable NPCs based on the order
                foreach (NS_NpcLockStruct lockHelper in _npcList[i].LockNpcData)
                {
                    // If quest is done or task is running.
                    if (lockHelper.QuestContainer.data.state == GraphFlowState.DONE || 
                        lockHelper.QuestContainer.data.taskStackDataList[lockHelper.StackTaskToKeepDisabled].state >= GraphFlowState.STACK_ACTIVE)
                    {
                        // Each lock entry sets the NPC on or off, and the else branch is the exact
                        // complement, so with several entries the last one listed decides the
                        // final state whenever a controller is found.
                        if (_enableDebug)
                        {
                            Debug.Log($"NPC {_npcList[i].NpcId} is now enabled per {this}...");
                        }
                        
                        // To check one more time...
                        if (_npcList[i].NpcController == null)
                        {
                            // Retries the scene search when no controller was matched earlier, so
                            // characters that appeared after the first search can still be picked
                            // up.
                            SearchNpcs();
                            yield return new WaitForSeconds(0.1f);
                        }
                        
                        if (_npcList[i].NpcController != null)
                        {
                            _npcList[i].NpcController.gameObject.SetActive(true);   
                        }
                    }
                    // If not (previous calls will be ignored).
                    else if (lockHelper.QuestContainer.data.state != GraphFlowState.DONE &&
                             lockHelper.QuestContainer.data.taskStackDataList[lockHelper.StackTaskToKeepDisabled].state < GraphFlowState.STACK_ACTIVE)
                    {
                        Debug.Log($"NPC {_npcList[i].NpcId} is now disabled per {this}...");

                        // To check one more time...
                        if (_npcList[i].NpcController == null)
                        {
                            SearchNpcs();
                            yield return new WaitForSeconds(0.1f);
                        }
                        
                        if (_npcList[i].NpcController != null)
                        {
                            _npcList[i].NpcController.gameObject.SetActive(false);   
                        }
                    }
                }

                yield return new WaitForSeconds(0.1f);
                
                // Move NPC based on quest and task if there's any one enabled...
                int _foundPlaceToGo = 0;
                // Only the first applicable move entry is used, because both branches below end
                // with break; _foundPlaceToGo is therefore 0 or 1.
                for (int i2 = 0; i2 < _npcList[i].MoveNpcData.Length; i2++)
                {
                    NS_NpcDataStruct _npcDataHelper = _npcList[i].MoveNpcData[i2];
                    if (_enableDebug)
                    {
                        Debug.Log($"Checking NPC Handler for NPC in array {i} and move npc data in {i2}");
                    }
                    
                    // This one has a task connected and is enabled...
                    if (_npcDataHelper.StartFromStackTask >= 0 && _npcDataHelper.QuestContainer.data.state == GraphFlowState.ACTIVE)
                    {
                        // An entry tied to a task waits until that task reaches STACK_ACTIVE; an
                        // earlier task state skips to the next entry.
                        if (_npcDataHelper.QuestContainer.data.taskStackDataList[_npcDataHelper.StartFromStackTask].state < GraphFlowState.STACK_ACTIVE) continue;

                        // The tracker carries the quest id with phase 0; QuestTrack_Add receives
                        // it together with the entry's animation id and target position.
                        QuestCustomNpcTracker _newTracker = new QuestCustomNpcTracker()
                        {
                            QuestId = _npcDataHelper.QuestContainer.data.id,
                            QuestPhase = 0
                        };
                        
                        // Counted before the controller check, so a match still suppresses the
                        // RemoveAll below even when no controller is found.
                        _foundPlaceToGo++;
                        
                        // To check one more time...
                        if (_npcList[i].NpcController == null)
                        {
                            SearchNpcs();
                            yield return new WaitForSeconds(0.1f);
                        }
                        
                        if (_npcList[i].NpcController != null)
                        {
                            VfxSystem.Instance.CallVFx(VfxSystem.VfxName.QuestNpcMove, _npcList[i].NpcController.transform.position, Quaternion.identity);
                            _npcList[i].NpcController.QuestTrack_Add(_newTracker, _npcDataHelper.AnimationIdToPlay, _npcDataHelper.PositionToMoveNpc);   
                        }
                        
                        // Just one work...
                        break;
                    }
                    // This one does not have a task connected, but the quest itself may have...
                    else if (_npcDataHelper.StartFromStackTask == -1 && _npcDataHelper.QuestContainer.data.state == GraphFlowState.ACTIVE)
                    {
                        // Entries with StartFromStackTask of -1 need only the quest to be ACTIVE;
                        // other negative values and quests that are not ACTIVE match neither
                        // branch and are skipped.
                        QuestCustomNpcTracker _newTracker = new QuestCustomNpcTracker()
                        {
                            QuestId = _npcDataHelper.QuestContainer.data.id,
                            QuestPhase = 0
                        };
                        
                        _foundPlaceToGo++;
                        
                        // To check one more time...
                        if (_npcList[i].NpcController == null)
                        {
                            SearchNpcs();
                            yield return new WaitForSeconds(0.1f);
                        }
                        
                        if (_npcList[i].NpcController != null)
                        {
                            VfxSystem.Instance.CallVFx(VfxSystem.VfxName.QuestNpcMove, _npcList[i].NpcController.transform.position, Quaternion.identity);
                            _npcList[i].NpcController.QuestTrack_Add(_newTracker, _npcDataHelper.AnimationIdToPlay, _npcDataHelper.PositionToMoveNpc);   
                        }
                        
                        // Just one work...
                        break;
                    }
                }

                yield return new WaitForSeconds(0.2f);

                // No move entry applied, so every quest tracker is removed from the controller.
                if (_foundPlaceToGo == 0)
                {
                    // To check one more time...
                    if (_npcList[i].NpcController == null)
                    {
                        SearchNpcs();
                        yield return new WaitForSeconds(0.1f);
                    }
                    
                    if (_npcList[i].NpcController != null)
                    {
                        _npcList[i].NpcController.QuestTrack_RemoveAll();   
                    }
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        #endregion
    }
}
