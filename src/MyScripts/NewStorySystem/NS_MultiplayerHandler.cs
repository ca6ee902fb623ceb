/*
 * Keeps quest progress in step across a Photon room. When its handler starts in a room, the master
 * client sends every quest in the GraphFlowManager list to the other players, one RPC every 0.1
 * seconds. Each quest is flattened to a text line holding its list index, the quest state and the
 * state of each task stack. Receivers parse that line, write the states into their own
 * GraphFlowManager, then refresh the quest menu and pinned list. A separate RPC forwards the final
 * boss kill to NewStorySystemManager on the other clients, and one instance is kept in Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;
using MyScripts.GameCore;
using MyScripts.Multiplayer;
using Photon.Pun;
using UnityEngine;

namespace MyScripts.NewStorySystem
{
    public class NS_MultiplayerHandler : MonoBehaviourPunCallbacks, IPunObservable
    {
        public static NS_MultiplayerHandler Instance { get; private set; }

        [Header("======== DEBUG")]
        [SerializeField] private bool _enableDebug;
        [Header("======== SETUP - MULTIPLAYER")]
        [SerializeField] private MultiplayerCore _multiplayerCore;
        [SerializeField] private MultiplayerMatch _multiplayerMatch;
        [Header("======== SETUP - NEW STORY")]
        [SerializeField] private GraphFlowManager _graphFlowManager;
        
        /// <summary>
        /// A later copy destroys its own GameObject and leaves Instance pointing at the first one.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            
            Instance = this;
        }

        private void Start()
        {
            // Only started inside a room; the coroutine then stops at once on any client that is
            // not the master.
            if (_multiplayerMatch.IsConnectedAndInRoom)
            {
                StartCoroutine(PrepareMultiplayerQuests());
            }
        }

        // This method just should be called ones the master client and for received calls.
        private IEnumerator PrepareMultiplayerQuests()
        {
            if (!_multiplayerMatch.IsMasterClient) yield break;
            
            if (_enableDebug)
            {
                Debug.Log("Preparing multiplayer quests...");
            }
            
            List<GraphFlowContainer> questList = _graphFlowManager.questList;
            
            for (int _questArrayId = 0; _questArrayId < questList.Count; _questArrayId++)
            {
                Send_FullQuestData(_questArrayId, questList[_questArrayId]);

                // Spaces the RPCs out over time; with 10 quests the first goes out at once and the
                // last after about 0.9 seconds.
                yield return new WaitForSeconds(0.1f);
            }
        }

        #region PRIVATE METHODS

        /// <summary>
        /// Builds the line read by Receive_FullQuestData: the list index, an underscore, the quest
        /// state, then a hyphen before each task-stack state in list order.
        /// </summary>
        private string GetQuestAsString(int questArrayId, GraphFlowContainer questContainer)
        {
            List<TaskStackData> stackChilds = questContainer.data.taskStackDataList;
            string questString = questArrayId + "_" + questContainer.data.state;
            
            for (int i = 0; i < stackChilds.Count; i++)
            {
                questString += "-" + stackChilds[i].state;
            }

            return questString;
        }

        #endregion
        
        #region SENDS TO RECEIVES

        public void Send_FinalBossKill()
        {
            // RpcTarget.Others means the sending client does not run Receive_FinalBossKill itself.
            photonView.RPC(nameof(Receive_FinalBossKill), RpcTarget.Others);
        }
        
        public void Send_SingleQuestData(int questArrayId, int questState, int taskStackId, int taskState)
        {
            if (_enableDebug)
            {
                Debug.Log($"Online Send_SingleQuestData: {questArrayId}, {questState}, {taskStackId}, {taskState}");
            }
            photonView.RPC(nameof(Receive_SingleQuestData), RpcTarget.Others, questArrayId, questState, taskStackId, taskState);
        }
        
        public void Send_FullQuestData(int questArrayId, GraphFlowContainer questContainer)
        {
            string _questString = GetQuestAsString(questArrayId, questContainer);
            
            if (_enableDebug)
            {
                Debug.Log("Online Send_FullQuestData: " + _questString);
            }
            
            photonView.RPC(nameof(Receive_FullQuestData), RpcTarget.Others, _questString);
        }

        /// <summary>
        /// Reads the quest from the manager's questList by index, so an index outside the list
        /// throws before anything is sent.
        /// </summary>
        public void Send_FullQuestDataByArrayId(int questArrayId)
        {
            GraphFlowContainer _graph = _graphFlowManager.questList[questArrayId];
            string _questString = GetQuestAsString(questArrayId, _graph);
            
            if (_enableDebug)
            {
                Debug.Log("Online Send_FullQuestData: " + _questString);
            }
            
            photonView.RPC(nameof(Receive_FullQuestData), RpcTarget.Others, _questString);
        }

        #endregion
        
        #region RECEIVES

        [PunRPC, UsedImplicitly]
        private void Receive_FinalBossKill()
        {
            NewStorySystemManager.Instance.FinalBossKill();
        }
        
        [PunRPC, UsedImplicitly]
        private void Receive_SingleQuestData(int questArrayId, int questState, int taskStackId, int taskState)
        {
            if (_enableDebug)
            {
                Debug.Log($"Online Receive_SingleQuestData: {questArrayId}, {questState}, {taskStackId}, {taskState}");
            }
        }

        [PunRPC, UsedImplicitly]
        private void Receive_FullQuestData(string questDataString)
        {
            if (_enableDebug)
            {
                Debug.Log("Online Receive_FullQuestData: " + questDataString);
            }
            
            // Sorting...
            string[] splittedArray = questDataString.Split('_');
            if (splittedArray.Length != 0)
            {
                try
                {
                    // A line such as 3_1-2-0 is read as quest index 3, quest state 1, task 0 state
                    // 2 and task 1 state 0.
                    int _questArrayId = int.Parse(splittedArray[0]);

                    string[] _splittedQuestStackArray = splittedArray[1].Split('-');
                    int _questState = int.Parse(_splittedQuestStackArray[0]);
                    
                    _graphFlowManager.UpdateQuestState(_questArrayId, _questState);

                    for (int i = 1; i < _splittedQuestStackArray.Length; i++)
                    {
                        int _taskState = int.Parse(_splittedQuestStackArray[i]);
                        
                        // Task positions come from the order in the line, shifted by one because
                        // element 0 holds the quest state.
                        _graphFlowManager.UpdateTaskState(_questArrayId, i - 1, _taskState);
                    }
                    
                    _graphFlowManager.UpdateQuestOverall(_questArrayId);
                }
                catch (Exception e)
                {
                    // Any parse or index failure lands here; updates already applied for earlier
                    // fields stay applied.
                    Debug.LogError("Not possible to update..." + e);
                }
            }
            else
            {
                Debug.LogError("Online - Receive_FullQuestData - Something wrong: questDataString is empty.");
            }

            // Runs whatever happened above, so the menus are refreshed even after a failed update.
            InjectionQuestMenu.Instance.UpdateQuestList();
            InjectionQuestMenu.Instance.UpdatePinQuestList();
        }

        #endregion

        #region PUN

        // From IPunObservable
        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
        }

        #endregion
    }
}
