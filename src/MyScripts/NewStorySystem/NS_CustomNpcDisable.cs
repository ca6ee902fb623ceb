/*
 * Keeps one scene NPC active or inactive according to a quest graph. Once the game is ready, it
 * finds the first object tagged Npc whose id matches _npcToGet, then sets that object's active
 * state from the quest state and one task-stack entry. The same check runs again on each quest
 * completed or updated event. It does nothing until the NPC has been found, or while the new story
 * is not running.
 */
using System;
using System.Linq;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Citadel;
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
    
namespace MyScripts.NewStorySystem
{
    [Obsolete("OBSOLETE - Use NS_NpcHandler.")]
    public class NS_CustomNpcDisable : JokerBehaviour
    {
        [Header("======== GRAPH QUEST")]
        [Tooltip("Quest graph condition")]
        [SerializeField] private GraphFlowContainer _questGraph;
        [Tooltip("Id of internal task stack")]
        [SerializeField] private int _questStackTask;
        [Header("======== GENERAL")]
        [Tooltip("It will get the NPC from the scene and set custom behavior.")]
        [SerializeField] private CharacterIds _npcToGet;
        /// <summary>
        /// Filled by PrepareCall; while it is null, CheckDisableOrNot returns without touching
        /// anything, so quest events that arrive before the game is ready are ignored.
        /// </summary>
        [SerializeField, ReadOnly] private NpcController _npcController;
        
        #region UNITY FUNCTIONS
        
        private void OnEnable()
        {
            GameManager.OnGameReadyToPlay += PrepareCall;
            NewStorySystemManager.NS_OnQuestCompleted += CheckDisableOrNot;
            NewStorySystemManager.NS_OnQuestUpdated += CheckDisableOrNot;
        }
        
        private void OnDisable()
        {
            GameManager.OnGameReadyToPlay -= PrepareCall;
            NewStorySystemManager.NS_OnQuestCompleted -= CheckDisableOrNot;
            NewStorySystemManager.NS_OnQuestUpdated -= CheckDisableOrNot;
        }
        
        private void PrepareCall()
        {
            if (!CoreManager.Instance.IsNewStoryRunning) return;
            
            // Search for the NPC controller
            GameObject[] tempGoList = GameObject.FindGameObjectsWithTag("Npc");
            foreach (GameObject _go in tempGoList)
            {
                NpcController _npc = _go.GetComponent<NpcController>();
                if (_npc.GetNpcIdType == _npcToGet)
                {
                    _npcController = _npc;
                    break;
                }
            }

            // Stays null when no tagged object carries the wanted id, which logs an error and
            // leaves the NPC in whatever state the scene gave it.
            if (_npcController == null)
            {
                Debug.LogError("ERROR: NPC not found for the NS_CustomNpcBehaviour.");
                return;
            }

            CheckDisableOrNot("");
        }
        
        #endregion
        
        #region INNER METHODS

        private void CheckDisableOrNot(string ignored)
        {
            if (!CoreManager.Instance.IsNewStoryRunning) return;
            if (_npcController == null) return;
            
            // If quest is done or task is running.
            if (_questGraph.data.state == GraphFlowState.DONE || _questGraph.data.taskStackDataList[_questStackTask].state > GraphFlowState.STACK_ACTIVE)
            {
                // Enabled once the quest is DONE or the task at _questStackTask has moved past
                // STACK_ACTIVE; the else branch below tests the exact complement, so every call
                // that gets this far ends in one of the two SetActive calls.
                Debug.Log($"NPC {_npcToGet} is now enabled per {this}...");
                _npcController.gameObject.SetActive(true);
            }
            // If not (previous calls will be ignored).
            else if (_questGraph.data.state != GraphFlowState.DONE && _questGraph.data.taskStackDataList[_questStackTask].state <= GraphFlowState.STACK_ACTIVE)
            {
                Debug.Log($"NPC {_npcToGet} is now disabled per {this}...");
                _npcController.gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
