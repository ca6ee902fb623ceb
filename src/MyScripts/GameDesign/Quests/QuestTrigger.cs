using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    /// <summary>
    /// Script to trigger quests. Usually it will take care of unit's box collider and try to open the quest.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class QuestTrigger : JokerBehaviour
    {
        [Header("WARNING: Do not OVERRIDE the Prefab (replace).")]
        [Header("======== NEW MAPS")]
        [Tooltip("Add here objects for first map, if any.")]
        [SerializeField] private GameObject[] _objsForIsland1;
        [Tooltip("Add here objects for 2nd map, if any.")]
        [SerializeField] private GameObject[] _objsForIsland2;
        
        // GENERAL SETUP
        [Header("======== GENERAL SETUP")]
        [Tooltip("Quests that should be finished to make this trigger works.")]
        [SerializeField] private QuestTriggerData[] requiredFinishedQuests;
        [Tooltip("Quest to load data.")]
        [SerializeField] private QuestData questToLoad;
        /// <summary> This trigger need quest to load data that it was already run to a certain phase. </summary>
        [Tooltip("What is the phase of the current quest required to trigger this (0 means new quest).")]
        [SerializeField] private int questPhaseToRun;// Check if the quest is already running.
        /// <summary> Remove/destroy quests triggers that updates a curtain quest. </summary>
        [Tooltip("Destroy these game objects on scene in case you need when activate this trigger. Useful when you have more than one trigger that does the same thing.")]
        [SerializeField] private GameObject[] questTriggersToDestroy;// Destroy these game object on scene in case you need when activate this trigger. Useful when you have more than one trigger that does the same thing.
        /// <summary> If you want to make the player look to something when this quest triggers. But usually this is mainly for NPCs. </summary>
        [Tooltip("The player should look to this object if quest triggers. If it is null, the player shall remain in the same rotation.")]
        [SerializeField] private Transform playerLookTarget;// If you want to make the player look to something when this quest triggers. But usually this is mainly for NPCs
        [Tooltip("If true, it will destroy this trigger only on game state change.")]
        [SerializeField] private bool _destroyOnlyOnGameState;
        /// <summary> Show only if the quest is active. </summary>
        [Tooltip("Show this gameObject ONLY when the phase and quest is active.")]
        [SerializeField] private GameObject _objToShowOnlyWhenActive;
        [Tooltip("This means if the obj needs to change its parent. It was created to fix the OWL.")]
        [SerializeField] private bool _moveObjToShowUnderTrigger;

        // TUTORIAL ONLY
        [Header("======== TUTORIAL ONLY")]
        /// <summary> Tutorial id of the tutorial message on List of TutorialMessages from GameManager. </summary>
        [Tooltip("If there is a tutorial message to show after show everything from this quest, add here.")]
        [SerializeField] private List<string> tutorialMsgId;
        /// <summary> Tutorial reference type. </summary>
        [Tooltip("What is the tutorial type to mark as completed?")]
        [SerializeField] private TutorialType tutorialType;

        private PlayerController _playerController;

        // Inner variables.
        private bool _setToDestroy;
        
        private void OnEnable()
        {
            // Listen to check trigger.
		    GameManager.OnGameReadyToPlay += CheckTrigger;
            // To avoid bug on load game where is in the middle of a quest.
            GameManager.OnGameStateChange += CheckGameState;
            GameManager.OnQuestPhaseFinish += CheckQuestForGraphics;
        }
        
        private void OnDisable()
        {
            // Listen to check trigger.
            GameManager.OnGameReadyToPlay -= CheckTrigger;
            // To avoid bug on load game where is in the middle of a quest.
            GameManager.OnGameStateChange -= CheckGameState;
            GameManager.OnQuestPhaseFinish -= CheckQuestForGraphics;
        }
        
        /// <summary> If something collider enters this trigger. </summary>
        private void OnTriggerEnter(Collider objCollided)
        {
            QuestTriggerCheck(objCollided.gameObject); 
        }
        
        private void Start()
        {
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                Destroy(gameObject);
            }
            #endregion
        }
        
        /// <summary> Check for game state changes. </summary>
        private void CheckGameState()
        {
            if (!_setToDestroy) return;
            
            if (GameManager.Instance.GetGameState == GameState.Playing)
                Destroy(gameObject);
        }
        
        /// <summary>
        /// Turn on/off graphics for this quest if it has.
        /// </summary>
        private void CheckQuestForGraphics(int questId, int questPhase)
        {
            CheckTrigger();
            
            if (_objToShowOnlyWhenActive == null) return;
            
            if (questId != questToLoad.GetQuestId)return;
            if (questPhaseToRun == 0) return;
            
            if (questPhase != questPhaseToRun-1)return;
            
            _objToShowOnlyWhenActive.SetActive(true);
        }
        
        /// <summary> Check if collided objects are player and triggers. </summary>
        private void QuestTriggerCheck(GameObject objCollided)
        {
            // Check if collided with player.
            if (!objCollided.CompareTag("Player")) return;
            // Check for multiplayer - only local player can collect things.
            if (IsMultiplayer)
            {
                if (!objCollided.GetComponent<PlayerController>().Online_IsMine) return;
            }

            // Check if quests are valid.
            if (requiredFinishedQuests.Length > 0)
            {
                if (!GameManager.Instance.Quest_CheckIfQuestsAreFinished(requiredFinishedQuests)) return;
            }

            // Run quest.
            QuestRun();
        }
        
        /// <summary> Check trigger before activate quest. </summary>
        private void CheckTrigger()
        {
            // Check for islands.
            int startingIslandId = GameManager.Instance.GetSavedDataWorld.GetStartingIslandId;
            
            // First island first.
            if (_objsForIsland1.Length > 0)
            {
                for (int i = 0; i < _objsForIsland1.Length; i++) 
                    _objsForIsland1[i].SetActive(startingIslandId == 0);
            }
            
            // 2nd island next.
            if (_objsForIsland2.Length > 0)
            {
                for (int i = 0; i < _objsForIsland2.Length; i++) 
                    _objsForIsland2[i].SetActive(startingIslandId == 1);
            }
            
            // Cache player controller.
            if (_playerController == null)
                _playerController = GameManager.Instance.GetLocalPlayerController;
            
            // Check if quest was played already.
            if (GameManager.Instance.Quest_CheckIfPhaseReached(questToLoad, questPhaseToRun))
            {
                // Then destroy this quest trigger.
                Destroy(gameObject);
                return;
            }

            // Graphically active or not quest.
            if (_objToShowOnlyWhenActive != null)
            {
                _objToShowOnlyWhenActive.SetActive(false);
                
                // If the quest phase is not 0 and this AND the previous phase were not completed.
                if (questPhaseToRun > 0 && !GameManager.Instance.Quest_CheckIfPhaseReached(questToLoad, questPhaseToRun-1))
                    return;

                _objToShowOnlyWhenActive.SetActive(true);
            }
        }
        
        /// <summary>
        /// Play quest for this trigger.
        /// </summary>
        private void QuestRun()
        {
            if (_setToDestroy) return;
            
            Debug.Log("Running quest from QuestTrigger (" + name + ")");
            
            // Look to selected game object.
            GameManager.Instance.PlayerRotateTo(playerLookTarget);
            // Activate quest from game manager.
            GameManager.Instance.Quest_ActivateQuest(GameManager.Instance.Online_MyPlayerId, questToLoad.GetQuestId, questPhaseToRun, -1);

            // Change parent to this quest trigger. (Fix for OWL stuff).
            if (_moveObjToShowUnderTrigger)
            {
                if (_objToShowOnlyWhenActive != null)
                {
                    if (_objToShowOnlyWhenActive.transform.parent != transform)
                        _objToShowOnlyWhenActive.transform.SetParent(transform);
                }
            }
            
            // Destroy selected objects.
            for (int i = 0; i < questTriggersToDestroy.Length; i++)
                Destroy(questTriggersToDestroy[i]);

            // Tutorial stuffs.
            if (GameManager.Instance.GetSavedDataWorld.GetTutorialModeEnabled
                && !GameManager.Instance.GetSavedDataWorld.GetTutorialSaveData.CheckIfTutorialIsDone(tutorialType)
                && tutorialMsgId.Count > 0)
            {
                // Show all tutorial messages for this quest.
                for (int i = 0; i < tutorialMsgId.Count; i++)
                    GameManager.Instance.Tutorial_SendMsgToShow(tutorialMsgId[i], tutorialType);
            }

            // Destroy now or wait for the game state change.
            if (!_destroyOnlyOnGameState)
            {
                Destroy(gameObject);
                return;
            }
            
            _setToDestroy = true;
        }
    }
    
    /// <summary>
    /// Quest trigger data need.  
    /// </summary>
    [Serializable]
    public class QuestTriggerData
    {
        /// <summary> Quest reference required. </summary>
        [Tooltip("Quest required to access")]
        public QuestData QuestDataRequired;
        /// <summary> Quest minimum phase required. </summary>
        [Tooltip("Minimum phase for the quest above.")]
        public int MinimumPhaseRequired;
    }
}
