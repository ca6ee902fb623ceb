/*
 * Shows one of two groups of props depending on a quest graph and one of its task stacks. The
 * check runs once the game is ready, half a second after Start, and half a second after the latest
 * quest completed or updated event. Each event cancels any pending timed check, so a burst of
 * events leads to a single check. Outside the new story the whole object is destroyed. One mode
 * reacts only while the quest is ACTIVE; the other is driven by whether the quest or task has
 * advanced.
 */
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MyScripts.NewStorySystem
{
    public class NS_PropCustomCheck : JokerBehaviour
    {
        [Header("======== SETUP - QUEST")]
        [Tooltip("Container for quests")]
        [SerializeField] private GraphFlowContainer _questContainer;
        [Tooltip("Should these calls work only when the quest above is active?")]
        [SerializeField] private bool _onlyWhenActive;
        /// <summary>
        /// Index into the quest's taskStackDataList, read by every check in both modes.
        /// </summary>
        [Tooltip("Independent from the GraphFlow order, this trigger will work only if this stack ID is not complete. It will cancel the option to disable this trigger on first touch.")]
        [SerializeField] private int _minStackForEnable;
        [Header("======== SETUP - PROPS")]
        [Tooltip("Props to turn on when complete the quest and task id.")]
        [SerializeField] private GameObject[] _propsOnComplete;
        [Tooltip("Props to turn on when the quest and task id is still not complete.")]
        [SerializeField] private GameObject[] _propsOnNotComplete;
        
        #region UNITY FUNCTIONS
        
        private void OnEnable()
        {
            GameManager.OnGameReadyToPlay += CheckQuestCall;
            NewStorySystemManager.NS_OnQuestCompleted += CheckQuest;
            NewStorySystemManager.NS_OnQuestUpdated += CheckQuest;
        }
        
        private void OnDisable()
        {
            GameManager.OnGameReadyToPlay -= CheckQuestCall;
            NewStorySystemManager.NS_OnQuestCompleted -= CheckQuest;
            NewStorySystemManager.NS_OnQuestUpdated -= CheckQuest;
        }
        
        private void Start()
        {
            // Runs the check even if OnGameReadyToPlay fired before this component subscribed.
            Invoke(nameof(CheckQuestCall), 0.5f);
        }

        #endregion
        
        #region INNER METHODS

        private void CheckQuest(string ignored)
        {
            // CancelInvoke with no arguments drops every pending Invoke on this component,
            // including the one scheduled in Start.
            CancelInvoke();
            Invoke(nameof(CheckQuestCall), 0.5f);
        }
        
        private void CheckQuestCall()
        {
            // Destroying the GameObject also removes the event subscriptions through OnDisable.
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                Destroy(gameObject);
                return;
            }
            
            // In this mode the quest must be ACTIVE: a DONE task shows the complete props, a task
            // at STACK_ACTIVE shows the not-complete props, and any other combination, including a
            // quest that is not ACTIVE, hides both groups.
            if (_onlyWhenActive)
            {
                // It's active
                if (_questContainer.data.state == GraphFlowState.ACTIVE && _questContainer.data.taskStackDataList[_minStackForEnable].state == GraphFlowState.DONE)
                {
                    for (int i = 0; i < _propsOnComplete.Length; i++)
                    {
                        _propsOnComplete[i].SetActive(true);
                    }
                    for (int i = 0; i < _propsOnNotComplete.Length; i++)
                    {
                        _propsOnNotComplete[i].SetActive(false);
                    }
                }
                // It's running but not started
                else if (_questContainer.data.state == GraphFlowState.ACTIVE && _questContainer.data.taskStackDataList[_minStackForEnable].state == GraphFlowState.STACK_ACTIVE)
                {
                    for (int i = 0; i < _propsOnComplete.Length; i++)
                    {
                        _propsOnComplete[i].SetActive(false);
                    }
                    for (int i = 0; i < _propsOnNotComplete.Length; i++)
                    {
                        _propsOnNotComplete[i].SetActive(true);
                    }
                }
                // It's not active
                else
                {
                    for (int i = 0; i < _propsOnComplete.Length; i++)
                    {
                        _propsOnComplete[i].SetActive(false);
                    }
                    for (int i = 0; i < _propsOnNotComplete.Length; i++)
                    {
                        _propsOnNotComplete[i].SetActive(false);
                    }
                }
            }
            else
            {
                // If quest is done or task is running.
                if (_questContainer.data.state == GraphFlowState.DONE || _questContainer.data.taskStackDataList[_minStackForEnable].state > GraphFlowState.STACK_ACTIVE)
                {
                    // Complete props are shown when the quest is DONE or the task has moved past
                    // STACK_ACTIVE, whatever the quest state.
                    for (int i = 0; i < _propsOnComplete.Length; i++)
                    {
                        _propsOnComplete[i].SetActive(true);
                    }
                    for (int i = 0; i < _propsOnNotComplete.Length; i++)
                    {
                        _propsOnNotComplete[i].SetActive(false);
                    }
                }
                // If not (it'll be disabled).
                else if (_questContainer.data.state != GraphFlowState.DONE && _questContainer.data.taskStackDataList[_minStackForEnable].state < GraphFlowState.DONE)
                {
                    // Otherwise the not-complete props are shown while the quest is not DONE and
                    // the task is below DONE; when neither this nor the branch above matches, both
                    // groups keep their current state.
                    for (int i = 0; i < _propsOnComplete.Length; i++)
                    {
                        _propsOnComplete[i].SetActive(false);
                    }
                    for (int i = 0; i < _propsOnNotComplete.Length; i++)
                    {
                        _propsOnNotComplete[i].SetActive(true);
                    }
                }   
            }
        }

        #endregion
    }
}
