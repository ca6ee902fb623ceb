/*
 * Moves one scene NPC into a custom animation and position while a chosen task of a quest graph is
 * active, and releases it when that task or the quest finishes. When the game is ready,
 * PrepareCall finds the NPC by tag and type, checks the quest once, then starts tracking. Every
 * later quest update or completion reruns CheckQuest. It stops tracking when the task moves past
 * state 1 or the quest reaches state 2, and starts it again when the task is back at state 1. All
 * work is skipped unless the new story is running.
 */
using Cinemachine;
using Zalbeto.GraphFlow.DataContainers;
using System;
using UnityEngine;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.Animation;
using MyScripts.GameCore;
using MyScripts.Utilities;
using MyScripts.GameDesign.Characters;
using MyScripts.NewStorySystem;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.NpcSystem;

namespace MyScripts.NewStorySystem
{
    /// <summary>
    /// OBSOLETE - Use NS_NpcHandler.
    /// A quest runs and this NPC should do something. This is the interactable code for adjusting this NPC.
    /// Always work on the tracking system for NPCs.
    /// </summary>
    [Obsolete("OBSOLETE - Use NS_NpcHandler.")]
    public class NS_CustomNpcBehaviour : JokerBehaviour
    {
        [Tooltip("If it is idle, leave -1.")]
        [SerializeField] private int _animationIdToPlay = -1;

        [Header("======== GRAPH QUEST")]
        [Tooltip("Quest graph condition")]
        [SerializeField] private GraphFlowContainer _questGraph;
        [Tooltip("Id of internal task stack")]
        [SerializeField] private int _questStackTask;

        [Header("======== GENERAL")]
        [Tooltip("It will get the NPC from the scene and set custom behavior.")]
        [SerializeField] private CharacterIds _npcToGet;
        [Tooltip("New position to move NPC to.")]
        [SerializeField] private Transform _positionToMoveNpc;
        [SerializeField] [ReadOnly] private NpcController npcTemporaryScript;

        /// <summary>
        /// Starts true, so the first tracking in PrepareCall runs unless CheckQuest has just turned
        /// it off.
        /// </summary>
        private bool _enabled = true;

        private void OnEnable()
        {
            GameManager.OnGameReadyToPlay += PrepareCall;
            NewStorySystemManager.NS_OnQuestCompleted += CheckQuest;
            NewStorySystemManager.NS_OnQuestUpdated += CheckQuest;
        }

        private void OnDisable()
        {
            GameManager.OnGameReadyToPlay -= PrepareCall;
            NewStorySystemManager.NS_OnQuestCompleted -= CheckQuest;
            NewStorySystemManager.NS_OnQuestUpdated -= CheckQuest;
        }

        private void PrepareCall()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            // check NPCs in scene
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Npc");
            // Takes the first Npc-tagged object whose type matches; later matches are ignored.
            for (int i = 0; i < gos.Length; i++)
            {
                NpcController npc = gos[i].GetComponent<NpcController>();
                if (npc.GetNpcIdType == _npcToGet)
                {
                    npcTemporaryScript = npc;
                    break;
                }
            }

            if (npcTemporaryScript == null)
            {
                Debug.LogError("ERROR: NPC not found for the NS_CustomNpcBehaviour.");
                return;
            }

            // Runs before StartTracking, so a quest already past the task disables this first and
            // StartTracking then returns early.
            CheckQuest("");
            StartTracking();
        }

        private void StartTracking()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            if (!_enabled)
            {
                return;
            }

            QuestCustomNpcTracker custNpc = new QuestCustomNpcTracker();
            // The tracker is keyed by quest id, the same id QuestTrack_Remove uses later, and its
            // phase is always 0.
            custNpc.QuestId = this._questGraph.data.id;
            custNpc.QuestPhase = 0;
            npcTemporaryScript.QuestTrack_Add(custNpc, _animationIdToPlay, _positionToMoveNpc);
        }

        private void CheckQuest(string ignored)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            if (npcTemporaryScript == null)
            {
                return;
            }

            // For example, quest state 1 with task state 2 removes the NPC's tracking, and quest
            // state 2 removes it whatever the task state.
            if (this._questGraph.data.state == GraphFlowState.DONE || this._questGraph.data.taskStackDataList[this._questStackTask].state > GraphFlowState.STACK_ACTIVE)
            {
                this._enabled = false;
                npcTemporaryScript.QuestTrack_Remove(this._questGraph.data.id);
                return;
            }
            
            // Re-enables only after an earlier disable, so a task at state 1 with tracking already
            // on does not add a second tracker. A task at state 0 matches neither branch and
            // leaves things as they are.
            if (this._questGraph.data.state != GraphFlowState.DONE && this._questGraph.data.taskStackDataList[this._questStackTask].state == GraphFlowState.STACK_ACTIVE && !this._enabled)
            {
                this._enabled = true;
                StartTracking();
            }
        }
    }
}
