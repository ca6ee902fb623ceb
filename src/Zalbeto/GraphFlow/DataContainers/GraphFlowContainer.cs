/*
 * Holds a story graph asset and walks it node by node. Play records the NPC and end callback, Run
 * finds the first link leaving an "Out" port, and ProceedTo picks a Call handler from each node's
 * type string. Dialogue and choice handlers publish the node through a static hook and store a
 * continuation in NextEvent until Send is called. The other handlers continue at once through
 * Next, which follows the first matching outgoing link or runs the end callback when none matches.
 * Requirement nodes refresh every check node's JSON from game state, then route to "Yes" or "No"
 * from the checks linked into them.
 */
using Zalbeto.GraphFlow.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zalbeto.GraphFlow.DataContainers
{
    /// <summary>
    /// Node settings live as JSON strings in NodeData and are deserialized into a type-specific
    /// class on each visit. Handlers that change state write the JSON back, so the asset itself
    /// carries runtime flags such as isDone.
    /// </summary>
    [CreateAssetMenu(fileName = "New GraphFlow", menuName = "NEW STORY MODE/GraphFlow")]
    public class GraphFlowContainer : ScriptableObject
    {
        /// <summary>
        /// Stored as an int in data.state. ResetData sets None, and listeners flagged questActive
        /// fire only while the state is Active.
        /// </summary>
        public enum QuestStateTypes
        {
            None = 0,
            Active = 1,
            Complete = 2
        }
        public enum TaskStateTypes
        {
            Active = 0,
            Complete = 100
        }
        public enum StackTaskStateTypes
        {
            None = 0,
            Active = 1,
            Complete = 2
        }
        public enum BehaviourTypes
        {
            Manual = 0,
            Quest = 1
        }
        /// <summary>
        /// Runtime progress for this graph: id, quest state, pin flag, interaction count, daily and
        /// wedding flags, one-time snapshots and task stacks. ResetData rewrites most of it.
        /// </summary>
        public GraphFlowData           data         = new GraphFlowData();
        [HideInInspector] public string title       = "none";
        [HideInInspector] public string description = "none";

        public GameContentContainer.NPCTypes interactingNPC;
        
        /// <summary>
        /// Each edge joins a port named PortName on BaseNodeGUID to TargetNodeGUID. Order matters
        /// because Run and Next take the first matching edge.
        /// </summary>
        [HideInInspector] public List<NodeLinkData> NodeLinks = new List<NodeLinkData>();
        /// <summary>
        /// Nodes are found by id. The type string selects the handler in ProceedTo, and content
        /// holds the node's JSON.
        /// </summary>
        public List<NodeData> NodeData = new List<NodeData>();

        /// <summary>
        /// Defaults to 0, which is Manual in BehaviourTypes.
        /// </summary>
        [HideInInspector] public int behaviour = 0;
        [HideInInspector] public int tabIndex  = 0;

        /// <summary>
        /// Static hooks shared by every container. The ones invoked in this class use ?.Invoke, so
        /// a hook with no subscriber is skipped.
        /// </summary>
        public static Action<GraphFlowContainer>      OpenGraphFlow;
        /// <summary>
        /// UpdateCheckQuest calls this with -1 and reads the quest list inside the callback it
        /// passes.
        /// </summary>
        public static Action<int, Action<List<GraphFlowContainer>>> GetQuestList;
        public static Action<Action<List<GraphFlowContainer>>> GetActiveQuestDataList;
        public static Action<NodeSetQuestData>           SetQuest;
        public static Action<GraphFlowData, bool> PinQuest;
        public static Action<NodeCheckTaskData>          TaskComplete;
        public static Action<NodeSetStackTaskData>          SetStackTask;
        public static Action<QuestRewardData, GraphFlowContainer> QuestReward;
        public static Action<string, int, int> SetStackTaskIndex;
        /// <summary>
        /// Receives a kind string ("dialogue", "dialogue-choice", "daytime", "event" or "reward")
        /// and the deserialized node data.
        /// </summary>
        public static Action<string, System.Object> CallBasicEvent;
        /// <summary>
        /// Every enabled container subscribes its OnListener, so one raised key can start
        /// eventListener branches in several graphs at once.
        /// </summary>
        public static Action<string> EventListenerEvent;
        public static Action ResetDailyInteraction;
        public static Action AfterWedding;
        /// <summary>
        /// Continuation for the node that is currently waiting. ProceedTo and Next clear it before
        /// moving on, so an earlier node's continuation cannot fire after the graph has advanced.
        /// </summary>
        public Action<int> NextEvent;
        /// <summary>
        /// Because this is static, only one container receives Send at a time. Play and a matching
        /// event listener point it at their own OnSendEvent, replacing whichever container held it
        /// before.
        /// </summary>
        private static Action<int> SendEvent;

        /// <summary>
        /// Set by Play and invoked by Next when a node has no matching outgoing link.
        /// </summary>
        private Action endCallback;

        /// <summary>
        /// Progress is reset before the handlers subscribe, so each load of the asset starts from
        /// cleared state.
        /// </summary>
        private void OnEnable()
        {
            ResetData();
            AfterWedding += OnAfterWedding;
            EventListenerEvent += OnListener;
            ResetDailyInteraction += OnResetDailyInteraction;
            GraphFlowManager.DeleteDatabase += ResetData;
        }

        /// <summary>
        /// Unsubscribes the same handlers so the static actions stop calling into this asset after
        /// it is disabled.
        /// </summary>
        private void OnDisable()
        {
            ResetData();
            AfterWedding -= OnAfterWedding;
            EventListenerEvent -= OnListener;
            ResetDailyInteraction -= OnResetDailyInteraction;
            GraphFlowManager.DeleteDatabase -= ResetData;
        }

        /// <summary>
        /// Clears per-run flags and marks every oneTime node not done inside its JSON. If data.id
        /// is empty, fresh GUIDs go to the graph, each task stack and each task. Otherwise the ids
        /// are kept, each stack returns to READY and its tasks become not done.
        /// </summary>
        public void ResetData()
        {
            // Calls Reset on the shared game content whenever the manager has one, so resetting
            // any one container also resets that shared container.
            if( GraphFlowManager.GameContentContainer != null )
            {
                GraphFlowManager.GameContentContainer.Reset();
            }

            data.isPinned = false;
            data.state = (int)QuestStateTypes.None;
            data.dailyInteraction = true;
            data.afterWedding     = false;
            data.interactions = 0;
            data.oneTimeNodeDataList.Clear();
            interactingNPC = GameContentContainer.NPCTypes.None;

            // A oneTime node keeps isDone inside its JSON content. Deserialization falls back to a
            // new object when it yields null, and the node is written back with isDone false.
            var oneTimeNodes = NodeData.FindAll(x => x.type == "oneTime");
            foreach (var nodeData in oneTimeNodes)
            {
                var currData = JsonUtility.FromJson<NodeOneTimeData>(nodeData.content) ?? new NodeOneTimeData();
                currData.isDone = false;
                nodeData.content = JsonUtility.ToJson(currData);
            }
            // A GUID is generated on every call but is only stored when data.id is empty.
            var id = Guid.NewGuid().ToString();
            if (string.IsNullOrEmpty(data.id))
            {
                if(data.id != id)
                {
                    foreach (var questLine in data.taskStackDataList)
                    {
                        questLine.id = Guid.NewGuid().ToString();
                        foreach (var task in questLine.taskList)
                        {
                            task.id = Guid.NewGuid().ToString();
                        }
                    }
                }
                data.id = id;
            }
            else
            {
                // Existing ids are kept because other graphs match this quest by data.id
                // (UpdateCheckQuest) and its tasks by task id (UpdateCheckTask). Only progress is
                // cleared.
                foreach (var questLine in data.taskStackDataList)
                {
                    questLine.state = GraphFlowState.READY;
                    foreach (var task in questLine.taskList)
                    {
                        task.isDone = false;
                    }
                }
            }
        }

        /// <summary>
        /// Raised through the static ResetDailyInteraction. It reopens the daily check until a
        /// requirement reads the check and clears it again.
        /// </summary>
        private void OnResetDailyInteraction()
        {
            data.dailyInteraction = true;
        }

        /// <summary>
        /// Raised through AfterWedding. A requirement with an afterWedding input clears the flag
        /// again after reading it.
        /// </summary>
        private void OnAfterWedding()
        {
            data.afterWedding = true;
        }

        /// <summary>
        /// Starts the graph from its entry, replaces the end callback and takes over the static
        /// SendEvent so Send drives this container. Example: if the entry leads to a dialogue node,
        /// Play publishes the dialogue and returns, and the next Send() advances past it.
        /// </summary>
        public void Play(GameContentContainer.NPCTypes npc = GameContentContainer.NPCTypes.None, Action endCallback = null)
        {
            Debug.Log($"Playing {this} for NPC type {npc}");
            this.endCallback = endCallback;
            interactingNPC     = npc;
            SendEvent          = OnSendEvent;
            Run();
        }

        /// <summary>
        /// Requires GraphFlowManager.GameContentContainer to be set; GetImage instead returns null
        /// when it is missing.
        /// </summary>
        public string GetLocalizedText(string key, string filter = "text") => GraphFlowManager.GameContentContainer.localizationUtility.GetText(key, filter, "");
        public LocalizationContainer GetLocalizationUtility() => GraphFlowManager.GameContentContainer.localizationUtility;

        public Sprite GetImage(int faceset, int emotion) => GraphFlowManager.GameContentContainer?.GetSprite(faceset, emotion);

        /// <summary>
        /// Target of SendEvent. It forwards the parameter to the current continuation, where
        /// dialogue-choice nodes read it as the choice index.
        /// </summary>
        private void OnSendEvent(int param)
        {
            NextEvent?.Invoke(param);
        }

        /// <summary>
        /// Continues whichever graph last claimed SendEvent. It does nothing until some Play call
        /// or matching listener has claimed it.
        /// </summary>
        public static void Send(int param = 0)
        {
            SendEvent?.Invoke(param);
        }

        /// <summary>
        /// The entry edge is the first link anywhere in NodeLinks whose port is named "Out",
        /// whatever its base node is.
        /// </summary>
        private void Run()
        {
            NodeLinkData entryOutputData = null;
            foreach (NodeLinkData nodeLinkData in NodeLinks)
            {
                if (nodeLinkData.PortName == "Out")
                {
                    entryOutputData = nodeLinkData;
                    break;
                }
            }

            // With no entry link nothing runs, and endCallback is not invoked.
            if (entryOutputData == null)
            {
                Debug.Log("EntryOutputData is null to play, exiting");
                return;
            }
            ProceedTo(entryOutputData.TargetNodeGUID);
        }


        /// <summary>
        /// Chooses the handler by node type. Waiting nodes (dialogue, dialogueChoice) set NextEvent
        /// and return, while the other types call Next at once. A chain of instant nodes therefore
        /// runs as nested calls inside one ProceedTo. An unknown type stops the walk without
        /// invoking endCallback.
        /// </summary>
        private void ProceedTo(string nextUid)
        {
            var nextNodeData = NodeData.Find(x => x.id == nextUid);
            // Cleared before dispatch so the new node starts with no continuation.
            NextEvent = null;
            switch (nextNodeData.type)
            {
                case "dialogue":
                    CallDialogue(nextUid, nextNodeData);
                    break;
                case "dialogueChoice":
                    CallDialogueChoice(nextUid, nextNodeData);
                    break;
                case "dayTime":
                    CallDayTime(nextUid, nextNodeData);
                    break;
                case "requeriment":
                    CallRequeriment(nextUid, nextNodeData);
                    break;
                case "sequence":
                    CallSequence(nextUid, nextNodeData);
                    break;
                case "callEvent":
                    CallCallEvent(nextUid, nextNodeData);
                    break;
                case "reward":
                    CallReward(nextUid, nextNodeData);
                    break;
                case "randomize":
                    CallRandomize(nextUid, nextNodeData);
                    break;
                case "setQuest":
                    CallSetQuest(nextUid, nextNodeData);
                    break;
                case "setStackTask":
                    CallSetStackTask(nextUid, nextNodeData);
                    break;
                case "taskComplete":
                    CallTaskComplete(nextUid, nextNodeData);
                    break;
                case "addInteraction":
                    CallAddInteraction(nextUid, nextNodeData);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Collects the nodes linked into uid, optionally filtered by type; an empty type matches
        /// any node. A link whose base node is missing or of another type is dropped, and a node
        /// linked twice appears twice.
        /// </summary>
        private List<NodeData> GetAllInputNodes(string uid, string type = "")
        {
            var allNodeLinks = NodeLinks.FindAll(x => x.TargetNodeGUID == uid);
            var allInputNodes = new List<NodeData>();
            foreach (var nodeInput in allNodeLinks)
            {
                var currNode = NodeData.FirstOrDefault(x => x.id == nodeInput.BaseNodeGUID && (type == "" || x.type == type));
                if (currNode != null)
                    allInputNodes.Add(currNode);
            }
            return allInputNodes;
        }

        /// <summary>
        /// Same as GetAllInputNodes, but follows links out of uid to their target nodes.
        /// </summary>
        private List<NodeData> GetAllOutputNodes(string uid, string type = "")
        {
            var allNodeLinks = NodeLinks.FindAll(x => x.BaseNodeGUID == uid);
            var allOutputNodes = new List<NodeData>();
            foreach (var nodeInput in allNodeLinks)
            {
                var currNode = NodeData.FirstOrDefault(x => x.id == nodeInput.TargetNodeGUID && (type == "" || x.type == type));
                if (currNode != null)
                    allOutputNodes.Add(currNode);
            }
            return allOutputNodes;
        }

        /// <summary>
        /// Follows the first link out of nextUid whose port matches portName, or any link when
        /// portName is empty, and enters its target. If none matches, the graph has ended and
        /// endCallback runs. Example: Next(id, "No") on a node with only a "Yes" edge invokes
        /// endCallback.
        /// </summary>
        private void Next(string nextUid, string portName = "")
        {
            NextEvent = null;
            foreach (NodeLinkData nodeLink in NodeLinks.Where(x => x.BaseNodeGUID == nextUid))
            {
                if (portName == "" || nodeLink.PortName == portName)
                {
                    ProceedTo(nodeLink.TargetNodeGUID);
                    return;
                }
            }
            endCallback?.Invoke();
        }

        /// <summary>
        /// Runs every eventListener node in this graph for each raised key. The content is
        /// reserialized first, so it is stored in JsonUtility's form before use.
        /// </summary>
        private void OnListener(string key)
        {
            var _listenerNodes = NodeData.FindAll(x => x.type == "eventListener");
            foreach (var _listener in _listenerNodes)
            {
                var currEventListener = JsonUtility.FromJson<NodeEventListenerData>(_listener.content) ?? new NodeEventListenerData();
                _listener.content = JsonUtility.ToJson(currEventListener);
                OnEventListener(key, currEventListener, _listener);
            }
        }

        /// <summary>
        /// Applies the quest-state filter and the key filter, then enters every node linked out of
        /// the listener in link order.
        /// </summary>
        private void OnEventListener(string key, NodeEventListenerData eventData, NodeData nextNode)
        {

            // When questActive is set, the listener fires only while this quest's state is Active.
            if (eventData.questActive)
            {
                if (data.state != (int)QuestStateTypes.Active) return;
            }
            
            var _event = key;
            // Both keys are trimmed before comparing, so " door " matches "door". The comparison
            // is case-sensitive.
            if (_event.Trim() != eventData.key.Trim()) return;

            // Claims SendEvent so Send drives this graph; endCallback stays whatever Play last
            // set.
            SendEvent = OnSendEvent;

            // Targets are entered one after another. Since ProceedTo clears NextEvent, only the
            // last waiting node reached keeps the continuation.
            foreach (var node in GetAllOutputNodes(nextNode.id))
            {
                ProceedTo(node.id);
            }
        }

        /// <summary>
        /// Publishes the dialogue and waits. Any Send value then advances along the first outgoing
        /// link.
        /// </summary>
        private void CallDialogue(string nextUid, NodeData data)
        {
            var nodeData = JsonUtility.FromJson<NodeDialogueData>(data.content) ?? new NodeDialogueData();
            CallBasicEvent?.Invoke("dialogue", nodeData);
            NextEvent = delegate { Next(nextUid); };
        }

        /// <summary>
        /// Publishes the choices and waits, and the Send parameter picks the port: 0 is "Option A",
        /// 1 is "Option B", 2 is "Option C". Any other value falls back to "Option A". Example:
        /// Send(1) continues on the "Option B" link.
        /// </summary>
        private void CallDialogueChoice(string nextUid, NodeData data)
        {
            Debug.Log($"CallDialogueChoice..");
            NodeDialogueChoiceData nodeData = JsonUtility.FromJson<NodeDialogueChoiceData>(data.content) ?? new NodeDialogueChoiceData();
            CallBasicEvent?.Invoke("dialogue-choice", nodeData);
            NextEvent = (int choice) => {
                // Option A
                string portName = "Option A";
                switch (choice)
                {
                    case 0:
                        portName = "Option A";
                        break;
                    case 1:
                        portName = "Option B";
                        break;
                    case 2:
                        portName = "Option C";
                        break;
                }
                Next(nextUid, portName);
            };
        }

        /// <summary>
        /// Routes on the interaction count: with data.interactions at 2, the port is "Interaction
        /// 3". addInteraction nodes raise the count, so later visits can take later ports. The
        /// content is rewritten as reserialized JSON.
        /// </summary>
        private void CallSequence(string nextUid, NodeData data)
        {
            Debug.Log($"CallSequence..");
            NodeSequenceData nodeData = JsonUtility.FromJson<NodeSequenceData>(data.content) ?? new NodeSequenceData();
            string portName = $"Interaction {this.data.interactions + 1}";
            data.content = JsonUtility.ToJson(nodeData);
            Next(nextUid, portName);
        }

        /// <summary>
        /// Publishes the node, then branches to the port named after the shared day time. A value
        /// outside the three listed cases goes to "Morning".
        /// </summary>
        private void CallDayTime(string nextUid, NodeData data)
        {
            Debug.Log($"CallDayTime..");
            NodeDayTimeData nodeData = JsonUtility.FromJson<NodeDayTimeData>(data.content) ?? new NodeDayTimeData();
            CallBasicEvent?.Invoke("daytime", nodeData);
            var dayTime = GraphFlowManager.GameContentContainer.dayTime;
            string portName = "Morning";
            switch (dayTime)
            {
                case GameContentContainer.DayTimeTypes.Morning:
                    portName = "Morning";
                    break;
                case GameContentContainer.DayTimeTypes.Afternoon:
                    portName = "Afternoon";
                    break;
                case GameContentContainer.DayTimeTypes.Evening:
                    portName = "Evening";
                    break;
            }
            Next(nextUid, portName);
        }

        /// <summary>
        /// First refreshes every check node of each kind in the whole graph from game state, then
        /// reads only the check nodes linked into this node. Every linked check must pass for the
        /// "Yes" port, and any failure sends the walk to "No".
        /// </summary>
        private void CallRequeriment(string nextUid, NodeData data)
        {
            var isDone = true;
            var oneTimeNodes = NodeData.FindAll(x => x.type == "oneTime");
            foreach (var oneTimeNode in oneTimeNodes)
            {
                UpdateOneTime(oneTimeNode);
            }
            // oneTime inputs are inverted: they pass only on the first evaluation. The node is
            // then marked done, so a later pass through this requirement takes "No" until
            // ResetData clears it.
            foreach (var input in GetAllInputNodes(data.id, "oneTime"))
            {
                var nodeOneTimeData = JsonUtility.FromJson<NodeOneTimeData>(input.content) ?? new NodeOneTimeData();
                if(nodeOneTimeData.isDone)
                {
                    isDone = false;
                }
                nodeOneTimeData.isDone = true;
                var _update = NodeData.Find(x => x.id == input.id);
                if(_update != null)
                {
                    _update.content = JsonUtility.ToJson(nodeOneTimeData);
                }
                // The one-time result is also kept in data.oneTimeNodeDataList, updated in place
                // when an entry with this id exists and appended otherwise.
                var targetNode = this.data.oneTimeNodeDataList.FirstOrDefault(x => x.id == input.id);
                if(targetNode != null)
                {
                    targetNode.content = JsonUtility.ToJson(nodeOneTimeData);
                }
                else
                {
                    this.data.oneTimeNodeDataList.Add(new OneTimeNodeData
                    {
                        id = input.id,
                        content = JsonUtility.ToJson(nodeOneTimeData)
                    });
                }
            }

            var itemsNodes = NodeData.FindAll(x => x.type == "checkItem");
            foreach (var itemNode in itemsNodes)
            {
                UpdateCheckItem(itemNode);
            }
            foreach(var input in GetAllInputNodes(data.id, "checkItem"))
            {
                var nodeItemData = JsonUtility.FromJson<NodeCheckItemData>(input.content) ?? new NodeCheckItemData();
                if (!nodeItemData.isDone)
                {
                    isDone=false;
                }
            }

            var taskNodes = NodeData.FindAll(x => x.type == "checkTask");
            foreach (var taskNode in taskNodes)
            {
                UpdateCheckTask(taskNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkTask"))
            {
                var nodeTaskData = JsonUtility.FromJson<NodeCheckTaskData>(input.content) ?? new NodeCheckTaskData();
                if (!nodeTaskData.isDone)
                {
                    isDone=false;
                }
            }

            var questNodes = NodeData.FindAll(x => x.type == "checkQuest");
            foreach (var questNode in questNodes)
            {
                UpdateCheckQuest(questNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkQuest"))
            {
                var nodeQuestData = JsonUtility.FromJson<NodeCheckQuestData>(input.content) ?? new NodeCheckQuestData();
                if (!nodeQuestData.isDone)
                {
                    isDone = false;
                }
            }

            var taskStackNodes = NodeData.FindAll(x => x.type == "checkStackTask");
            foreach (var taskStackNode in taskStackNodes)
            {
                UpdateCheckStackTask(taskStackNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkStackTask"))
            {
                var nodeTaskStackData = JsonUtility.FromJson<NodeCheckStackTaskData>(input.content) ?? new NodeCheckStackTaskData();
                if (!nodeTaskStackData.isDone)
                {
                    isDone = false;
                }
            }

            var dailyInteractionNodes = NodeData.FindAll(x => x.type == "checkDailyInteraction");
            foreach (var dailyInteractionNode in dailyInteractionNodes)
            {
                UpdateDailyInteraction(dailyInteractionNode);
            }
            // Reading a daily check consumes it. dailyInteraction goes false even when the overall
            // result is "No", and stays false until OnResetDailyInteraction sets it again.
            foreach (var input in GetAllInputNodes(data.id, "checkDailyInteraction"))
            {
                var nodeDailyInteractionData = JsonUtility.FromJson<NodeCheckDailyInteractionData>(input.content) ?? new NodeCheckDailyInteractionData();
                if (!nodeDailyInteractionData.isDone)
                {
                    isDone = false;
                }
                this.data.dailyInteraction = false;
            }

            var afterWeddingNodes = NodeData.FindAll(x => x.type == "afterWedding");
            foreach (var afterWeddingNode in afterWeddingNodes)
            {
                UpdateAfterWedding(afterWeddingNode);
            }
            // The afterWedding flag is likewise cleared once read, so after each AfterWedding
            // raise only the first requirement that reads it sees it set.
            foreach (var input in GetAllInputNodes(data.id, "afterWedding"))
            {
                var nodeAfterWedding = JsonUtility.FromJson<NodeCheckAfterWeddingData>(input.content) ?? new NodeCheckAfterWeddingData();
                if (!nodeAfterWedding.isDone)
                {
                    isDone = false;
                }
                this.data.afterWedding = false;
            }

            var interactionNodes = NodeData.FindAll(x => x.type == "checkInteractionCount");
            foreach (var interactionNode in interactionNodes)
            {
                UpdateInteractionCount(interactionNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkInteractionCount"))
            {
                var nodeInteractionCount = JsonUtility.FromJson<NodeCheckInteractionCountData>(input.content) ?? new NodeCheckInteractionCountData();
                if (!nodeInteractionCount.isDone)
                {
                    isDone = false;
                }
            }

            var marriedNodes = NodeData.FindAll(x => x.type == "checkMarried");
            foreach (var marriedNode in marriedNodes)
            {
                UpdateMarried(marriedNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkMarried"))
            {
                var nodeMarried = JsonUtility.FromJson<NodeCheckMarriedData>(input.content) ?? new NodeCheckMarriedData();
                if (!nodeMarried.isDone)
                {
                    isDone = false;
                }
            }

            var specialDayNodes = NodeData.FindAll(x => x.type == "checkSpecialDay");
            foreach (var specialDayNode in specialDayNodes)
            {
                UpdateSpecialDay(specialDayNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkSpecialDay"))
            {
                var nodeSpecialDay = JsonUtility.FromJson<NodeCheckSpecialDayData>(input.content) ?? new NodeCheckSpecialDayData();
                if (!nodeSpecialDay.isDone)
                {
                    isDone = false;
                }
            }

            var equippedNodes = NodeData.FindAll(x => x.type == "checkEquipped");
            foreach (var equippedNode in equippedNodes)
            {
                UpdateEquipped(equippedNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkEquipped"))
            {
                var nodeEquipped = JsonUtility.FromJson<NodeCheckEquippedData>(input.content) ?? new NodeCheckEquippedData();
                if (!nodeEquipped.isDone)
                {
                    isDone = false;
                }
            }

            var birthdayNodes = NodeData.FindAll(x => x.type == "checkBirthday");
            foreach (var birthdayNode in birthdayNodes)
            {
                UpdateBirthday(birthdayNode);
            }
            foreach (var input in GetAllInputNodes(data.id, "checkBirthday"))
            {
                var nodeBirthday = JsonUtility.FromJson<NodeCheckBirthdayData>(input.content) ?? new NodeCheckBirthdayData();
                if (!nodeBirthday.isDone)
                {
                    isDone = false;
                }
            }
            
            // isDone starts true, so a requirement with no linked checks takes "Yes".
            Next(nextUid, isDone ? "Yes" : "No");
        }

        /// <summary>
        /// Publishes the event data under the kind "event" and continues without waiting.
        /// </summary>
        private void CallCallEvent(string nextUid, NodeData nodeData)
        {
            Debug.Log($"CallCallEvent..");
            NodeCallEventData _nodeData = JsonUtility.FromJson<NodeCallEventData>(nodeData.content) ?? new NodeCallEventData();
            CallBasicEvent?.Invoke("event", _nodeData);
            Next(nextUid);
        }

        /// <summary>
        /// Random.value lies in [0, 1], so "Option A" covers every value up to 0.5 inclusive,
        /// roughly an even split.
        /// </summary>
        private void CallRandomize(string nextUid, NodeData nodeData)
        {
            Debug.Log($"CallRandomize - nextUid " + nextUid);
            NodeRandomizeData _nodeData = JsonUtility.FromJson<NodeRandomizeData>(nodeData.content) ?? new NodeRandomizeData();

            string outputPortName = UnityEngine.Random.value <= 0.5f ? "Option A" : "Option B";

            Next(nextUid, outputPortName);
        }

        /// <summary>
        /// Publishes the reward through CallBasicEvent with the kind "reward", then continues
        /// without waiting.
        /// </summary>
        private void CallReward(string nextUid, NodeData nodeData)
        {
            Debug.Log($"CallReward - nextUid " + nextUid);
            NodeRewardData _nodeData = JsonUtility.FromJson<NodeRewardData>(nodeData.content) ?? new NodeRewardData();
            CallBasicEvent?.Invoke("reward", _nodeData);
            Next(nextUid);
        }

        /// <summary>
        /// Hands the node data to the SetQuest hook and continues. Any quest state change happens
        /// in the code subscribed to SetQuest.
        /// </summary>
        private void CallSetQuest(string nextUid, NodeData nodeData)
        {
            Debug.Log($"CallSetQuest - nextUid " + nextUid);
            NodeSetQuestData _nodeData = JsonUtility.FromJson<NodeSetQuestData>(nodeData.content) ?? new NodeSetQuestData();
            SetQuest?.Invoke(_nodeData);
            Next(nextUid);
        }

        /// <summary>
        /// Turns the node's stack index into that stack's id in this graph's data and sends a new
        /// object carrying only id and state. An index outside taskStackDataList throws, which is
        /// caught and logged, and the catch also absorbs exceptions from SetStackTask subscribers.
        /// The walk continues either way. Example: index 1 with two stacks sends the second stack's
        /// id.
        /// </summary>
        private void CallSetStackTask(string nextUid, NodeData nodeData)
        {
            Debug.Log($"CallSetStackTask - nextUid " + nextUid);
            NodeSetStackTaskData _nodeData = JsonUtility.FromJson<NodeSetStackTaskData>(nodeData.content) ?? new NodeSetStackTaskData();
            try
            {
                _nodeData.id = data.taskStackDataList[_nodeData.index].id;
                NodeSetStackTaskData nodeToCall = new NodeSetStackTaskData
                {
                    id = _nodeData.id,
                    state = _nodeData.state,
                };
                SetStackTask?.Invoke(nodeToCall);
            }
            catch (Exception)
            {
                Debug.Log("Stack Task Out of Range!");
            }
            Next(nextUid);
        }

        /// <summary>
        /// Sends TaskComplete a task-check record with the node's task id and isDone set to true,
        /// then continues.
        /// </summary>
        private void CallTaskComplete(string nextUid, NodeData data)
        {
            Debug.Log($"CallTaskComplete..");
            NodeTaskCompleteData nodeData = JsonUtility.FromJson<NodeTaskCompleteData>(data.content) ?? new NodeTaskCompleteData();
            var nodeTask = new NodeCheckTaskData
            {
                id = nodeData.id,
                isDone = true
            };
            TaskComplete?.Invoke(nodeTask);
            Next(nextUid);
        }

        /// <summary>
        /// Raises the counter that sequence and checkInteractionCount nodes read; ResetData sets it
        /// back to 0.
        /// </summary>
        private void CallAddInteraction(string nextUid, NodeData data)
        {
            Debug.Log($"CallAddInteraction..");
            NodeAddInteractionData _nodeData = JsonUtility.FromJson<NodeAddInteractionData>(data.content) ?? new NodeAddInteractionData();
            this.data.interactions++;
            Next(nextUid);
        }

        /// <summary>
        /// Each Update method copies one piece of state into the node's isDone and writes the JSON
        /// back, so CallRequeriment can read the result from content.
        /// </summary>
        private void UpdateDailyInteraction(NodeData data)
        {
            NodeCheckDailyInteractionData _nodeData = JsonUtility.FromJson<NodeCheckDailyInteractionData>(data.content) ?? new NodeCheckDailyInteractionData();
            _nodeData.isDone = this.data.dailyInteraction;
            data.content = JsonUtility.ToJson(_nodeData);
        }

        private void UpdateAfterWedding(NodeData data)
        {
            NodeCheckAfterWeddingData _nodeData = JsonUtility.FromJson<NodeCheckAfterWeddingData>(data.content) ?? new NodeCheckAfterWeddingData();
            _nodeData.isDone = this.data.afterWedding;
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Passes when the held amount reaches the node's amount: with 3 required, holding 3 passes
        /// and holding 2 fails. A blank or whitespace item name never passes.
        /// </summary>
        private void UpdateCheckItem(NodeData data)
        {
            NodeCheckItemData _nodeData = JsonUtility.FromJson<NodeCheckItemData>(data.content) ?? new NodeCheckItemData();
            int _amount = GraphFlowManager.GameContentContainer.GetItemAmount(_nodeData.itemName);
            _nodeData.isDone = (_amount >= _nodeData.amount) && _nodeData.itemName.Trim() != "";
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Searches the tasks of every active quest for the node's task id. isDone is set inside
        /// the callback, so it changes only if GetActiveQuestDataList runs the callback before
        /// returning. With no subscriber, the stored value is kept.
        /// </summary>
        private void UpdateCheckTask(NodeData data)
        {
            NodeCheckTaskData _nodeData = JsonUtility.FromJson<NodeCheckTaskData>(data.content) ?? new NodeCheckTaskData();
            GetActiveQuestDataList?.Invoke((List<GraphFlowContainer> questList) => {
                var task = questList.SelectMany(questStacks => questStacks.data.taskStackDataList)
                .SelectMany(taskList => taskList.taskList)
                .FirstOrDefault(taskData => taskData.id == _nodeData.id);
                _nodeData.isDone = task != null && task.isDone;
            });
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Passes when a quest with the node's id is in the list and its state int equals the
        /// node's state. For example, state 2 matches a Complete quest. Like UpdateCheckTask, it
        /// needs the callback to run before returning.
        /// </summary>
        private void UpdateCheckQuest(NodeData data)
        {
            NodeCheckQuestData _nodeData = JsonUtility.FromJson<NodeCheckQuestData>(data.content) ?? new NodeCheckQuestData();
            GetQuestList?.Invoke(-1, (List<GraphFlowContainer> questList) => {
                var quest = questList.FirstOrDefault(x => x.data.id == _nodeData.id);
                _nodeData.isDone = quest != null && quest.data.state == _nodeData.state;
            });
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Reads a task stack of this graph only. An index outside the list makes the check fail
        /// instead of throwing.
        /// </summary>
        private void UpdateCheckStackTask(NodeData data)
        {
            NodeCheckStackTaskData _nodeData = JsonUtility.FromJson<NodeCheckStackTaskData>(data.content) ?? new NodeCheckStackTaskData();
            var stack = _nodeData.index >= 0 && _nodeData.index < this.data.taskStackDataList.Count ? this.data.taskStackDataList[_nodeData.index] : null;
            _nodeData.isDone = stack != null && stack.state == _nodeData.state;
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// The match is exact: with a count of 2, the check passes while interactions is 2 but
        /// fails at 3.
        /// </summary>
        private void UpdateInteractionCount(NodeData data)
        {
            NodeCheckInteractionCountData _nodeData = JsonUtility.FromJson<NodeCheckInteractionCountData>(data.content) ?? new NodeCheckInteractionCountData();
            _nodeData.isDone = (this.data.interactions == _nodeData.count);
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Passes only when the married NPC is the NPC given to Play and is not None, so a graph
        /// played with the default NPC never passes.
        /// </summary>
        private void UpdateMarried(NodeData data)
        {
            NodeCheckMarriedData _nodeData = JsonUtility.FromJson<NodeCheckMarriedData>(data.content) ?? new NodeCheckMarriedData();
            _nodeData.isDone = GraphFlowManager.GameContentContainer.married == interactingNPC && GraphFlowManager.GameContentContainer.married != GameContentContainer.NPCTypes.None;
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Copies the shared birthday flag into isDone.
        /// </summary>
        private void UpdateBirthday(NodeData data)
        {
            NodeCheckBirthdayData _nodeData = JsonUtility.FromJson<NodeCheckBirthdayData>(data.content) ?? new NodeCheckBirthdayData();
            _nodeData.isDone = GraphFlowManager.GameContentContainer.birthday;
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Compares the shared special day, cast to int, with the int stored on the node.
        /// </summary>
        private void UpdateSpecialDay(NodeData data)
        {
            NodeCheckSpecialDayData _nodeData = JsonUtility.FromJson<NodeCheckSpecialDayData>(data.content) ?? new NodeCheckSpecialDayData();
            _nodeData.isDone = (int)GraphFlowManager.GameContentContainer.specialDay == _nodeData.specialDay;
            data.content = JsonUtility.ToJson(_nodeData);
        }

        /// <summary>
        /// Compares the shared equipped value, cast to int, with the int stored on the node.
        /// </summary>
        private void UpdateEquipped(NodeData data)
        {
            NodeCheckEquippedData _nodeData = JsonUtility.FromJson<NodeCheckEquippedData>(data.content) ?? new NodeCheckEquippedData();
            _nodeData.isDone = (int)GraphFlowManager.GameContentContainer.equipped == _nodeData.equipped;
            data.content = JsonUtility.ToJson(_nodeData);
        }

        private void UpdateOneTime(NodeData data)
        {
        }
    }
}
