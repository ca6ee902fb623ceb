/*
 * Runs a story quest or dialogue graph when the local player walks into this collider and a chain
 * of gates passes. OnTriggerEnter applies the world-level gates: game event, play state,
 * final-boss prop, quest state, side-quest days and relationship, hour window and one specific
 * task. It then hands off to QuestTriggerCheck, which applies the player, position, NPC cooldown,
 * ownership, quest and item gates and schedules PlayAnotherQuest and QuestRun by name one second
 * later. For a basic graph, QuestRun's completion callback ends quest mode, removes items and
 * closes the NPC chat. Start schedules CheckQuestAvailability after two seconds, which may destroy
 * this trigger and its connected triggers before any touch. The _activated flag and the NPC timer
 * cache carry state between touches.
 */
using UnityEngine;

using Zalbeto.GraphFlow.Runtime;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;

namespace MyScripts.NewStorySystem
{
    public class NS_QuestTrigger : JokerBehaviour
    {
        [Header("======== SETUP - GENERAL")]
        [Tooltip("Trigger this only if the game state is 'playing' mode?")]
        [SerializeField]
        private bool _triggerOnlyInPlayState;
        [Tooltip("Destroy this trigger (and others) if quest is actually completed?")]
        [SerializeField]
        private bool _destroyIfCompleted = true;
        [Tooltip("Destroy this trigger (and others) if trigger was activated? If this task will require Items or responses that needs looping, leave it false.")]
        [SerializeField]
        private bool _destroyIfTriggerCompleted = true;
        /// <summary>
        /// A stack index. CheckQuestAvailability destroys this trigger and its connected ones if
        /// that stack is already at STACK_ACTIVE or a later state. Any negative value turns the
        /// check off.
        /// </summary>
        [Tooltip("Destroy this trigger from the beginning in case the stack task is at this number.")]
        [SerializeField]
        private int _destroyFromStackTask = -1;
        /// <summary>
        /// With exactly -1, OnTriggerEnter refuses the touch once the listed quest has moved past
        /// READY. With 0 or more, that check is skipped, QuestTriggerCheck instead requires this
        /// stack to be STACK_ACTIVE, and _activated is never set, so the trigger can fire again on
        /// later touches.
        /// </summary>
        [Tooltip("Independent from the GraphFlow order, this trigger will work only if this stack ID is not complete. It will cancel the option to disable this trigger on first touch.")]
        [SerializeField]
        private int _requiredStackToPlay = -1;
        /// <summary>
        /// Set on the first accepted touch, only when _requiredStackToPlay is negative, and never
        /// cleared. Once it is true, QuestTriggerCheck ignores every touch.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private bool _activated;
        /// <summary>
        /// Cooldown in seconds, applied only when _npcController is set, and measured from
        /// _triggerNpcTimerCache.
        /// </summary>
        [Tooltip("Timer to wait for NPC to trigger again any trigger (avoiding casting all the time if the NPC rotates.")]
        [SerializeField]
        private float _minTimerToTriggerNpc = 2.0f;
        /// <summary>
        /// Run-timer value of the last touch that passed the player, position, cooldown and
        /// ownership gates; it is also seeded in Start. Example: a cache of 10.0 with a 2.0
        /// cooldown means NPC touches before 12.0 are ignored.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private float _triggerNpcTimerCache;

        [Header("======== SETUP - QUESTS")]
        [Tooltip("Container for the quest to trigger.")]
        [SerializeField]
        private GraphFlowQuestComponent _nsQuest;
        [Tooltip("OPTIONAL - If you want just to disable/complete a quest, set it here.")]
        [SerializeField]
        private GraphFlowQuestComponent _simplePlayAnotherQuest;

        [Tooltip("OPTIONAL - To be safe, check here if a quest must be active to run this trigger.")]
        [SerializeField]
        private GraphFlowContainer _questRequiredToBeActive;
        [Tooltip("OPTIONAL - To be safe, check here if a quest must be completed to run this trigger.")]
        [SerializeField]
        private GraphFlowContainer _questRequiredToBeCompleted;

        /// <summary>
        /// Index into NewStorySystemManager's quest list. OnTriggerEnter reads that quest's state,
        /// and QuestRun sends it to other clients in multiplayer.
        /// </summary>
        [Header("======== SETUP - TEXT CALLS")]
        [Tooltip("Get this number from the quest list in GraphFlowManager prefab (it had to be this way, for now, to work).")]
        [SerializeField]
        private int _arrayQuestId;
        [Tooltip("Container for basic calls, just to 'play'.")]
        [SerializeField]
        private GraphFlowBasicComponent _nsBasic;

        /// <summary>
        /// Each entry pairs an item with a minimum quantity, and every entry must be met. After a
        /// basic graph ends, CheckAboutRemovingItems hands the whole list to NewStorySystemManager
        /// for removal.
        /// </summary>
        [Header("======== SETUP - ITEMS")]
        [Tooltip("OPTIONAL - If this quest trigger require items, set it here")]
        [SerializeField]
        private ItemDataQuantity[] _requiredItems;
        /// <summary>
        /// When false, a missing or short item stops the touch. When true, the trigger still plays
        /// with _haveRequiredItems false, and the items are removed only if a later recheck finds
        /// them all.
        /// </summary>
        [Tooltip("Sometimes, even if player does not have the items, it should play to cast a message.")]
        [SerializeField]
        private bool _playEvenIfItemsAreNotMet;

        [Header("======== SETUP - CONNECTED TRIGGERS")]
        [Tooltip("OPTIONAL - If there are other triggers to destroy, set here.")]
        [SerializeField]
        private GameObject[] _connectedTriggers; // other triggers destroyed if this is done.

        [Header("======== SETUP - VFX")]
        [Tooltip("OPTIONAL - If needs to play a VFX when destroyed, set here.")]
        [SerializeField]
        private bool _playVfxOnDestroy;
        [Tooltip("OPTIONAL - ID is from VfxSystem")]
        [SerializeField]
        private int _vfxId;
        [SerializeField]
        private Transform _vfxTarget;

        [Header("======== SETUP - NPC HELPER")]
        [Tooltip("This means that this trigger can only work with a NPC controller. \nSet here in case this is true.")]
        [SerializeField]
        private NpcController _npcController;

        /// <summary>
        /// Result of the last item check. CheckAboutRemovingItems reads it to decide whether to
        /// count the items again before removing them.
        /// </summary>
        [Tooltip("In case it is needed.")]
        [SerializeField]
        [ReadOnly]
        private bool _haveRequiredItems;

        /// <summary>
        /// Hidden in Start and shown by FinalBossKilled. While it is hidden, OnTriggerEnter ignores
        /// every touch.
        /// </summary>
        [Header("======== SETUP - FINAL BOSS")]
        [Tooltip("Check NewStorySystemManager")]
        [SerializeField]
        private GameObject _showOnShowCustomPropOrNpc;

        [Header("======== SETUP - SIDE QUESTS")]
        [SerializeField]
        private CharacterIds _sideQuestNpcId;
        [Tooltip("Is this required to wait a few days passed in game? No matter what?")]
        [SerializeField]
        private int _daysPassedInGame;
        [Tooltip("Minimum relationship with this NPC? _npcController above should be filled.")]
        [SerializeField]
        private int _minRelationship;
        /// <summary>
        /// QuestTriggerCheck refuses the touch when the colliding object is more than 20 units, in
        /// straight-line distance, from _specialPosition.
        /// </summary>
        [Tooltip("Does the player needs to have close to this special (global) position to really activate it? (max 20 distance)")]
        [SerializeField]
        private bool _beInSpecialPosition;
        [Tooltip("Does the player needs to have close to this special (global) position to really activate it?")]
        [SerializeField]
        private Vector3 _specialPosition;
        [Tooltip("Does the player needs to be in this time of day?")]
        [SerializeField]
        private bool _isSpecificTimeInDay;
        /// <summary>
        /// Together with _maxTimeInDay, this forms an inclusive window on the current hour, checked
        /// in OnTriggerEnter.
        /// </summary>
        [Tooltip("Needs to be between 1 and 18")]
        [SerializeField]
        private int _minTimeInDay;
        [Tooltip("Needs to be above minimum and max 23")]
        [SerializeField]
        private int _maxTimeInDay;

        /// <summary>
        /// When set, OnTriggerEnter requires the task at index _sdSpecificTaskToBeCompleted, inside
        /// stack _sdSpecificTaskStack of this graph, to be done.
        /// </summary>
        [Header("======== SETUP - SPECIAL SD")]
        [Tooltip("This was created mainly for side quest Jordan and Gump. Special check to see if it needs to be in certain stack task and one of the task should be already completed.")]
        [SerializeField]
        private GraphFlowContainer _sideQuestSpecificCheck;
        [SerializeField]
        private int _sdSpecificTaskStack;
        [SerializeField]
        private int _sdSpecificTaskToBeCompleted;

        /// <summary>
        /// Paired with OnDisable, so a disabled or destroyed trigger stops receiving the static
        /// final-boss event.
        /// </summary>
        private void OnEnable()
        {
            NewStorySystemManager.NS_OnFinalBossKill += FinalBossKilled;
        }
        private void OnDisable()
        {
            NewStorySystemManager.NS_OnFinalBossKill -= FinalBossKilled;
        }

        private void Start()
        {
            // Invoke by name is not checked at compile time, so this string must match the method
            // name exactly.
            Invoke("CheckQuestAvailability", 2.0f);

            // Seeding the cache here starts the NPC cooldown at Start, so an NPC trigger cannot
            // fire within _minTimerToTriggerNpc seconds of Start.
            _triggerNpcTimerCache = GameManager.Instance.GetGlobalRunTimer;

            if (_showOnShowCustomPropOrNpc != null)
            {
                _showOnShowCustomPropOrNpc.SetActive(false);
            }
        }

        private void OnTriggerEnter(Collider objCollided)
        {
            // No touch is handled while a game event is running.
            if (GameDesign.GameEvents.GameEventsManager.Instance.IsEventRunning)
                return;

            if (_triggerOnlyInPlayState)
            {
                if (GameManager.Instance.GetGameState != GameState.Playing)
                {
                    return;
                }
            }

            if (_showOnShowCustomPropOrNpc != null)
            {
                if (!_showOnShowCustomPropOrNpc.activeSelf)
                    return;
            }

            // GraphFlowState is compared by order: any state ordered after READY cancels the
            // touch. This gate applies only when _requiredStackToPlay is exactly -1.
            if (_requiredStackToPlay == -1)
            {
                if (NewStorySystemManager.Instance.GetQuestList[_arrayQuestId].data.state > GraphFlowState.READY)
                {
                    Debug.Log("Quest STATE is above 0 in ID " + _arrayQuestId + ", canceling trigger check.");
                    return;
                }
            }

            if (!SideQuestCheckCondition())
                return;

            //-------- time

            if (_isSpecificTimeInDay)
            {
                // Both bounds are inclusive. With 8 and 17, hour 17 passes and hour 18 is refused.
                if (GameManager.Instance.GetCurrentDate.hour < _minTimeInDay ||
                    GameManager.Instance.GetCurrentDate.hour > _maxTimeInDay)
                    return;
            }

            if (_sideQuestSpecificCheck != null)
            {
                if (!_sideQuestSpecificCheck.data.taskStackDataList[_sdSpecificTaskStack].taskList[_sdSpecificTaskToBeCompleted].isDone)
                    return;
            }

            // Only the GameObject is passed on; the tag and ownership checks happen in
            // QuestTriggerCheck.
            QuestTriggerCheck(objCollided.gameObject);
        }

        /// <summary>
        /// Returns false when too few in-game days have passed or the relationship with
        /// _sideQuestNpcId is below _minRelationship. A threshold of zero or less turns its check
        /// off, and the relationship check is skipped for NULL and PlayerParents. Example:
        /// _daysPassedInGame 3 with a total of 2 days returns false.
        /// </summary>
        private bool SideQuestCheckCondition()
        {
            if (_daysPassedInGame > 0)
            {
                if (GameManager.Instance.GetCurrentDate.GetTotalDays < _daysPassedInGame)
                    return false;
            }

            if (_minRelationship > 0)
            {
                if (_sideQuestNpcId != CharacterIds.NULL)
                {
                    if (_sideQuestNpcId != CharacterIds.PlayerParents)
                    {
                        if (!GameManager.Instance.NpcIsAtRelationshipLevel(_sideQuestNpcId, _minRelationship))
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Handler for NewStorySystemManager's final-boss event. It enables the hidden object,
        /// which lets touches through.
        /// </summary>
        private void FinalBossKilled()
        {
            if (_showOnShowCustomPropOrNpc != null)
            {
                _showOnShowCustomPropOrNpc.SetActive(true);
            }
        }

        /// <summary>
        /// Runs once, two seconds after Start. If the new story is not running, this trigger and
        /// its connected triggers are removed. Otherwise it checks the quest graph, or the basic
        /// graph when there is no quest graph. A DONE state with _destroyIfCompleted set, or the
        /// stack at _destroyFromStackTask at STACK_ACTIVE or later, removes them. With neither
        /// graph set, nothing more is checked.
        /// </summary>
        private void CheckQuestAvailability()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                DestroyOthers();
                DestroyThisTrigger();
                return;
            }

            GraphFlowContainer questCheck = null;

            if (_nsQuest != null)
            {
                questCheck = _nsQuest.graphFlow;
            }
            else if (_nsBasic != null)
            {
                questCheck = _nsBasic.graphFlow;
            }

            if (questCheck == null)
                return;

            if (_destroyIfCompleted)
            {
                if (questCheck.data.state == GraphFlowState.DONE)
                {
                    DestroyOthers();
                    DestroyThisTrigger();
                }
            }

            if (_destroyFromStackTask >= 0)
            {
                // Only index _destroyFromStackTask can match, and an index past the list length
                // never matches. Example: _destroyFromStackTask 2 with stack 2 at STACK_ACTIVE
                // destroys the triggers.
                for (int i = 0; i < questCheck.data.taskStackDataList.Count; i++)
                {
                    if (questCheck.data.taskStackDataList[i].state >= GraphFlowState.STACK_ACTIVE)
                    {
                        if (i == _destroyFromStackTask)
                        {
                            DestroyOthers();
                            DestroyThisTrigger();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second stage of the gates, followed by the quest start. Each gate returns early, so one
        /// refusal stops the whole touch.
        /// </summary>
        private void QuestTriggerCheck(GameObject objCollided)
        {
            if (_activated)
            {
                return;
            }

            // Only objects tagged Player go on; NPCs and other colliders are ignored.
            if (!objCollided.CompareTag("Player"))
            {
                return;
            }

            if (_beInSpecialPosition)
            {
                if (Vector3.Distance(objCollided.transform.position, _specialPosition) > 20.0f)
                {
                    return;
                }
            }

            // this works for npc trigger only, so the trigger is NOT run continuously if player player loop the NPC.
            if (_npcController != null)
            {
                // Example: a cache of 10.0, a cooldown of 2.0 and a run timer of 11.5 give 12.0 >
                // 11.5, so the touch is ignored.
                if (_triggerNpcTimerCache + _minTimerToTriggerNpc > GameManager.Instance.GetGlobalRunTimer)
                {
                    return;
                }
            }

            // Ignore trigger if it is not this player
            if (IsMultiplayer)
            {
                // In multiplayer, each client reacts only to its own player's touch. The
                // Player-tagged object is expected to carry a PlayerController.
                var playerController = objCollided.GetComponent<PlayerController>();
                if (!playerController.Online_IsMine)
                {
                    return;
                }
            }

            // Refreshed before the quest, stack and item gates, so a touch that those gates refuse
            // still restarts the NPC cooldown.
            _triggerNpcTimerCache = GameManager.Instance.GetGlobalRunTimer;

            if (_questRequiredToBeActive != null)
            {
                if (_questRequiredToBeActive.data.state != GraphFlowState.ACTIVE)
                {
                    return;
                }
            }

            if (_questRequiredToBeCompleted != null)
            {
                if (_questRequiredToBeCompleted.data.state != GraphFlowState.DONE)
                {
                    return;
                }
            }

            if(_requiredStackToPlay >= 0)
            {
                // Uses the basic graph when it is set, otherwise the quest graph. One of the two
                // must be set when _requiredStackToPlay is 0 or more.
                if((_nsBasic != null ? _nsBasic.graphFlow : _nsQuest.graphFlow).data.taskStackDataList[_requiredStackToPlay].state != GraphFlowState.STACK_ACTIVE)
                {
                    return;
                }
            }

            //-------- check items and quantity

            if (_requiredItems.Length > 0)
            {
                // Starts true and turns false at the first missing or short item. With
                // _playEvenIfItemsAreNotMet, the loop stops and the trigger still plays; otherwise
                // the touch is refused. Example: needing 3 of an item while holding 2 fails the
                // check.
                _haveRequiredItems = true;

                for (int i = 0; i < _requiredItems.Length; i++)
                {
                    ItemSaveData playerSavedItem = GameManager.Instance.GetPlayerCharacterData.GetSavedItemByItemId(_requiredItems[i].TheItem.GetItemDataId);

                    // A null save entry means the player holds none of the item. Both branches
                    // leave the loop before the quantity is read.
                    if (playerSavedItem == null)
                    {
                        if (_playEvenIfItemsAreNotMet)
                        {
                            _haveRequiredItems = false;
                            break;
                        }
                        else
                        {
                            _haveRequiredItems = false;
                            return;
                        }
                    }

                    if (playerSavedItem.GetQuantity < _requiredItems[i].Quantity)
                    {
                        if (_playEvenIfItemsAreNotMet)
                        {
                            _haveRequiredItems = false;
                            break;
                        }
                        else
                        {
                            _haveRequiredItems = false;
                            return;
                        }
                    }
                }
            }

            // Triggers with a stack index set stay unactivated, so later touches can pass again.
            if (_requiredStackToPlay < 0)
                _activated = true;

            //--------

            if (_nsQuest != null)
            {
                Debug.Log("NS Quest trigger activated: " + _nsQuest.name + " at " + name);
                // The quest title is shown at touch time; the graph itself starts in QuestRun.
                GameManager.Instance.GetPlayerHud.ShowQuestMsgUi(GraphFlowManager.GetLocalizedText(_nsQuest.graphFlow.title, "questTitle"));
            }

            if (_nsBasic != null)
            {
                Debug.Log("NS Basic Trigger activated: " + _nsBasic.name + " at " + name);
                // Quest mode starts now, one second before the basic graph plays, and the graph's
                // completion callback ends it.
                StartCoroutine(GameManager.Instance.NS_SetPlayerInQuestMode());
            }

            if (_simplePlayAnotherQuest != null)
            {
                // Runs one second later, looked up by method name.
                Invoke("PlayAnotherQuest", 1.0f);
            }
            
            // destroy
            if (_nsQuest != null)
            {
                // Connected triggers are destroyed now, but this trigger is destroyed later by
                // QuestRun or by the basic graph's callback. When both graphs are set, the quest
                // graph decides here.
                if (_nsQuest.graphFlow.data.state == GraphFlowState.DONE || _destroyIfTriggerCompleted)
                {
                    DestroyOthers();
                }
            }
            else if (_nsBasic != null)
            {
                if (_nsBasic.graphFlow.data.state == GraphFlowState.DONE || _destroyIfTriggerCompleted)
                {
                    DestroyOthers();
                }
            }

            // Opens the NPC chat at once, while the graphs start one second later.
            TriggerNpcToQuest();

            // Same one-second delay as PlayAnotherQuest, and also looked up by name.
            Invoke("QuestRun", 1.0f);
        }

        private void PlayAnotherQuest()
        {
            _simplePlayAnotherQuest.Play();
        }

        /// <summary>
        /// Plays the quest graph directly, and the basic graph through InjectionGameplay.PlayNormal
        /// when that delegate is set. For a basic graph, cleanup and this trigger's destruction
        /// happen in the completion callback; otherwise they happen at the end of this method.
        /// </summary>
        private void QuestRun()
        {
            if (_nsBasic != null)
            {
                Debug.Log("Running basic call: " + _nsBasic.name + " at " + name);
            }
            if (_nsQuest != null)
            {
                Debug.Log("Running quest: " + _nsQuest.name + " at " + name);
            }

            if (_nsQuest != null)
            {
                _nsQuest.Play();
            }

            bool isBasicRunning = false;

            if (_nsBasic != null)
            {
                isBasicRunning = true;
                // play basic
                InjectionGameplay.PlayNormal?.Invoke(CharacterIds.PlayerCharacter, _nsBasic.graphFlow, () =>
                 {
                     Debug.Log("<<<<<< NS END NS BASIC >>>>>> at " + name);
                     // The callback ends quest mode, shows the title again, removes items,
                     // refreshes the quest list, plays the optional VFX at _vfxTarget and closes
                     // the NPC chat.
                     GameManager.Instance.NS_EndQuestMode();
                     GameManager.Instance.GetPlayerHud.ShowQuestMsgUi(GraphFlowManager.GetLocalizedText(_nsBasic.graphFlow.title, "questTitle"));
                     CheckAboutRemovingItems();
                     InjectionQuestMenu.Instance.UpdateQuestList();

                     if (_playVfxOnDestroy)
                     {
                         VfxSystem.Instance.CallVFx(_vfxId, _vfxTarget.position, Quaternion.identity);
                     }

                     EndNpcToQuest();

                     // && binds tighter than ||, so the trigger is destroyed when
                     // _destroyIfCompleted is set and the basic graph is DONE, or whenever
                     // _destroyIfTriggerCompleted is set.
                     if (_destroyIfCompleted && _nsBasic.graphFlow.data.state == GraphFlowState.DONE ||
                         _destroyIfTriggerCompleted)
                     {
                         DestroyThisTrigger();
                     }
                 });
            }

            // Runs right after the graphs are started, before the basic graph's callback.
            InjectionQuestMenu.Instance.UpdateQuestList();

            // MULTIPLAYER
            if (IsMultiplayer)
            {
                // Pushes the quest at _arrayQuestId to the other clients.
                NS_MultiplayerHandler.Instance.Send_FullQuestDataByArrayId(_arrayQuestId);
            }


            // if the code did not go until basic, destroy them already.
            GraphFlowContainer destroyCheckGraph = _nsBasic != null ? _nsBasic.graphFlow :
                _nsQuest != null ? _nsQuest.graphFlow : null;

            // With neither graph set, for example a trigger that only plays another quest, this
            // trigger is removed at once.
            if (destroyCheckGraph == null)
            {
                DestroyThisTrigger();
                return;
            }

            // if normal quest, destroy it
            if (!isBasicRunning)
            {
                // A quest-only trigger is destroyed here when its graph is DONE or
                // _destroyIfTriggerCompleted is set; _destroyIfCompleted is not read on this path.
                if(destroyCheckGraph.data.state == GraphFlowState.DONE || _destroyIfTriggerCompleted)
                {
                    DestroyThisTrigger();
                }
            }
        }

        /// <summary>
        /// Removes _requiredItems through NewStorySystemManager after a basic graph ends. If the
        /// touch-time check passed, removal is direct. Otherwise the counts are checked again, so
        /// items gathered during the graph count, and removal happens only if every entry is now
        /// met. An empty list does nothing.
        /// </summary>
        private void CheckAboutRemovingItems()
        {
            if (_requiredItems.Length <= 0)
                return;

            if (!_haveRequiredItems)
            {
                if (_requiredItems.Length > 0)
                {
                    _haveRequiredItems = true;

                    for (int i = 0; i < _requiredItems.Length; i++)
                    {
                        ItemSaveData playerSavedItem = GameManager.Instance.GetPlayerCharacterData.GetSavedItemByItemId(_requiredItems[i].TheItem.GetItemDataId);

                        if (playerSavedItem == null)
                        {
                            if (_playEvenIfItemsAreNotMet)
                            {
                                _haveRequiredItems = false;
                                break;
                            }
                            else
                            {
                                _haveRequiredItems = false;
                                break;
                            }
                        }

                        if (playerSavedItem.GetQuantity < _requiredItems[i].Quantity)
                        {
                            if (_playEvenIfItemsAreNotMet)
                            {
                                _haveRequiredItems = false;
                                break;
                            }
                            else
                            {
                                _haveRequiredItems = false;
                                break;
                            }
                        }
                    }
                }

                if (!_haveRequiredItems)
                    return;
            }

            Debug.Log("Checking removal of items from NS quest...");
            NewStorySystemManager.Instance.RemoveItemsForQuest(_requiredItems);
        }

        /// <summary>
        /// Destroys every connected trigger. Unity's Destroy takes effect after the current update
        /// loop, not at the call.
        /// </summary>
        private void DestroyOthers()
        {
            for (int i = 0; i < _connectedTriggers.Length; i++)
            {
                Destroy(_connectedTriggers[i]);
            }
        }
        private void DestroyThisTrigger()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Turns the NPC toward the local player and opens the chat. It does nothing without an NPC
        /// controller or while a game event is running.
        /// </summary>
        private void TriggerNpcToQuest()
        {
            if (_npcController == null)
                return;

            if (GameDesign.GameEvents.GameEventsManager.Instance.IsEventRunning && _npcController.IsInteractedForEvent)
                return;
            if (GameDesign.GameEvents.GameEventsManager.Instance.IsEventRunning)
                return;


            _npcController.ChatStartWithPlayer(GameManager.Instance.GetLocalPlayerController.transform.position);
            StartCoroutine(GameManager.Instance.NS_ChatStartWithNpc(_npcController.GetNpcIdType, _npcController));
            GameManager.Instance.ChatIconSet(0);
        }

        /// <summary>
        /// Closes the chat opened by TriggerNpcToQuest. It is called from the basic graph's
        /// completion callback.
        /// </summary>
        private void EndNpcToQuest()
        {
            if (_npcController == null)
                return;


            GameManager.Instance.NS_ChatFinish();
            _npcController.ChatEnd();
        }
    }
}
