/*
 * Plays a dialogue graph once when the local player enters this collider and the optional quest
 * and stack gates pass. TriggerCheck marks the trigger activated, starts quest mode, removes
 * connected triggers and schedules Run by name one second later. Run checks the same gates again
 * and ends quest mode if one now fails; otherwise it plays the basic graph, whose completion
 * callback ends quest mode and destroys this trigger. Start schedules CheckQuestAvailability after
 * two seconds, which removes the triggers when the new story is not running or _questGraph is
 * DONE.
 */
using UnityEngine;

using Zalbeto.GraphFlow.Runtime;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Characters;

namespace MyScripts.NewStorySystem
{
    public class NS_TextTrigger : JokerBehaviour
    {
        [Header("======== SETUP - GENERAL")]
        [Tooltip("Trigger this only if the game state is 'playing' mode?")]
        [SerializeField]
        private bool _triggerOnlyInPlayState;
        /// <summary>
        /// Stack index into _questGraph, which must be set whenever this is 0 or more. Negative
        /// values turn the check off.
        /// </summary>
        [Tooltip("OPTIONAL - It will only trigger if player is in this stack task.")]
        [SerializeField]
        private int _requiredStackTaskId = -1;

        [Header("======== SETUP - TEXT CALLS")]
        [Tooltip("Container for basic calls, just to 'play'.")]
        [SerializeField]
        private GraphFlowBasicComponent _nsBasic;

        [Header("======== SETUP - QUEST CHECK")]
        [Tooltip("Destroy this trigger (and others) if quest is actually completed? Leave null if not necessary.")]
        [SerializeField]
        private GraphFlowContainer _questGraph;

        [Tooltip("OPTIONAL - To be safe, check here if a quest must be active to run this trigger.")]
        [SerializeField]
        private GraphFlowContainer _questRequiredToBeActive;
        [Tooltip("OPTIONAL - To be safe, check here if a quest must be completed to run this trigger.")]
        [SerializeField]
        private GraphFlowContainer _questRequiredToBeCompleted;

        [Header("======== SETUP - CONNECTED TRIGGERS")]
        [Tooltip("If there are other triggers to destroy, set here.")]
        [SerializeField]
        private GameObject[] _connectedTriggers; // other triggers destroyed if this is done.

        /// <summary>
        /// Set on the first accepted touch and never cleared, so this trigger fires at most once,
        /// even if Run later aborts.
        /// </summary>
        bool _activated;

        private void OnTriggerEnter(Collider objCollided)
        {
            if (_triggerOnlyInPlayState)
            {
                if(GameManager.Instance.GetGameState != GameState.Playing)
                {
                    return;
                }
            }

            TriggerCheck(objCollided.gameObject);
        }

        private void Start()
        {
            Invoke("CheckQuestAvailability", 2.0f);
        }
        /// <summary>
        /// Runs once, two seconds after Start. Leaving _questGraph null skips the completion check.
        /// </summary>
        private void CheckQuestAvailability()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                DestroyOthers();
                DestroyThisTrigger();
                return;
            }

            if (_questGraph != null)
            {
                if (_questGraph.data.state == GraphFlowState.DONE)
                {
                    DestroyOthers();
                    DestroyThisTrigger();
                }
            }
        }

        private void TriggerCheck(GameObject objCollided)
        {
            if (_activated)
            {
                return;
            }

            if (!objCollided.CompareTag("Player"))
            {
                return;
            }

            // Ignore trigger if it is not this player
            if (IsMultiplayer)
            {
                var playerController = objCollided.GetComponent<MyScripts.GameDesign.Characters.PlayerController>();
                if (!playerController.Online_IsMine)
                {
                    return;
                }
            }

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

            // STACK CHECK IN CASE IT IS NEEDED
            if(_requiredStackTaskId >= 0)
            {
                if (_questGraph.data.taskStackDataList[_requiredStackTaskId].state != GraphFlowState.STACK_ACTIVE)
                {
                    return;
                }
            }

            // Set before the one-second delay, so touches during the wait are ignored.
            _activated = true;

            if (_nsBasic != null)
            {
                Debug.Log("NS Text Trigger activated: " + _nsBasic.name);
                StartCoroutine(GameManager.Instance.NS_SetPlayerInQuestMode());
            }

            // Connected triggers are destroyed at once, before Run, even if Run later aborts.
            DestroyOthers();

            Invoke("Run", 1.0f);
        }

        /// <summary>
        /// Checks the gates again because quest states can change during the one-second delay.
        /// Ending quest mode on a failure undoes what TriggerCheck started. With no basic graph
        /// set, nothing plays.
        /// </summary>
        private void Run()
        {
            if (_questRequiredToBeActive != null)
            {
                if (_questRequiredToBeActive.data.state != GraphFlowState.ACTIVE)
                {
                    GameManager.Instance.NS_EndQuestMode();
                    return;
                }
            }

            if (_questRequiredToBeCompleted != null)
            {
                if (_questRequiredToBeCompleted.data.state != GraphFlowState.DONE)
                {
                    GameManager.Instance.NS_EndQuestMode();
                    return;
                }
            }

            if (_requiredStackTaskId >= 0)
            {
                if (_questGraph.data.taskStackDataList[_requiredStackTaskId].state != GraphFlowState.STACK_ACTIVE)
                {
                    GameManager.Instance.NS_EndQuestMode();
                    return;
                }
            }

            if (_nsBasic != null)
            {
                Debug.Log("Running basic call: " + _nsBasic.name);
            }

            if (_nsBasic != null)
            {
                // play basic
                InjectionGameplay.PlayNormal?.Invoke(CharacterIds.PlayerCharacter, _nsBasic.graphFlow, () =>
                {
                    // The callback ends quest mode, refreshes the quest list and removes this
                    // trigger.
                    Debug.Log("<<<<<< NS END NS TRIGGER >>>>>>");
                    GameManager.Instance.NS_EndQuestMode();
                    InjectionQuestMenu.Instance.UpdateQuestList();
                    DestroyThisTrigger();
                });
            }
        }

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
    }
}
