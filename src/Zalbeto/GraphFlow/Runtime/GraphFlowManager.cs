/*
 * Keeps the runtime state of quest and graph flow containers and stores it per save slot. Each
 * enabled instance subscribes in OnEnable to static delegates, both its own and those on
 * GraphFlowContainer, so nodes and other systems reach it by invoking those delegates rather than
 * by holding a reference. Task completion runs from OnTaskComplete into CheckAllQuestComplete,
 * which closes finished stacks through SetStackTask and SetStackTaskIndex and completes quests
 * through SetQuest, whose handler pins, unpins and logs rewards. Save, load and delete build one
 * key from slot, DLC flag and single or multiplayer mode, and keep JSON of the shared database
 * object either in PlayerPrefs or in a file under the persistent data path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.NewStorySystem;
using MyScripts.GameDesign.GameLogic;
namespace Zalbeto.GraphFlow.Runtime
{
    public class GraphFlowManager : MonoBehaviour
    {
        /// <summary>
        /// Backing field for the lazily loaded content asset; it stays null until the first read of
        /// GameContentContainer.
        /// </summary>
        public static GameContentContainer _gameContentContainer = null;
        public static GameContentContainer GameContentContainer
        {
            get
            {
                // Resources.Load returns null when no asset is found at that path, so the field
                // stays null and the next read tries the load again.
                if (_gameContentContainer == null)
                {
                    try
                    {
                        _gameContentContainer = Resources.Load<GameContentContainer>("Data/GameContent");
                    }
                    catch (Exception)
                    {
                        Debug.LogError("The GameContent needs to be on Resources/Data/GameContent");
                    }
                }

                return _gameContentContainer;
            }
        }

        [HeaderAttribute("DEBUG")]
        [TooltipAttribute(
            "Use the current slot from PlayerManager - requires to be playing (in game).")]
        public bool _usePlayerManagerSlot = true;
        [TooltipAttribute("If _usePlayerManagerSlot is false, it will use this slot number. \nWARNING: you can't undo this.")]
        public int _manualSlotSet = 0;

        [HeaderAttribute("SETUP")]
        public List<GraphFlowContainer> graphFlowList = new List<GraphFlowContainer>();
        /// <summary>
        /// Quest entries are also addressed by position: the "showquest..." events,
        /// UpdateQuestState, UpdateTaskState and UpdateQuestOverall treat their number as an index
        /// into this list, not as data.id.
        /// </summary>
        public List<GraphFlowContainer> questList = new List<GraphFlowContainer>();

        /// <summary>
        /// Each collect delegate passes a callback that receives the gathered list; OnSaveEvent
        /// supplies that callback and writes the result out inside it.
        /// </summary>
        public static Action<Action<List<GraphFlowData>>> CollectAllGraphFlowData = null;
        public static Action<List<GraphFlowData>> ApplyAllGraphFlowData = null;

        public static Action<Action<List<GraphFlowData>>> CollectAllQuestData = null;
        public static Action<List<GraphFlowData>> ApplyAllQuestData = null;

        /// <summary>
        /// Invoking Refresh schedules a replay of all active quests, with the delay handled in
        /// OnRefresh.
        /// </summary>
        public static Action Refresh = null;
        public static Action DeleteDatabase = null;

        /// <summary>
        /// Time.time of the last quest popup shown on the HUD, used to throttle popups to one per
        /// half second.
        /// </summary>
        private float _lastUiCall = 0;

        [Serializable]
        public class DatabaseData
        {
            public List<GraphFlowData> questDataList = new List<GraphFlowData>();
            public List<GraphFlowData> graphFlowDataList = new List<GraphFlowData>();
        }

        [HeaderAttribute("Database")]
        public string questFileName = "QuestData";
        public string graphFlowDataFileName = "GraphFlowData";
        /// <summary>
        /// Appended to the key only when isSaveToFile is true; PlayerPrefs keys have no extension.
        /// </summary>
        public string extension = ".txt";
        /// <summary>
        /// Chooses the storage for save, load and delete: a file under
        /// Application.persistentDataPath when true, PlayerPrefs otherwise.
        /// </summary>
        public bool isSaveToFile = false;
        /// <summary>
        /// Shared buffer for save and load; each load replaces it with the freshly parsed object.
        /// </summary>
        public DatabaseData database = new DatabaseData();

		public static Action SaveEvent = null;
		public static Action LoadEvent = null;


        /// <summary>
        /// The four prefixes combine DLC or vanilla with SP or MP, giving keys such as
        /// "2_NS_SP_QuestData" for slot 2, vanilla, single player.
        /// </summary>
        private const string VANILLA_NAME_PREFIX_SP = "NS_SP";
        private const string VANILLA_NAME_PREFIX_MP = "NS_MP";

        private const string DLC_NAME_PREFIX_SP = "NSdlc_SP";
        private const string DLC_NAME_PREFIX_MP = "NSdlc_MP";



        /// <summary>
        /// Every delegate added here is removed again in OnDisable; the two lists must stay paired,
        /// or a disabled manager keeps receiving calls. Since the delegates are static and
        /// multicast, two enabled managers would both handle every call.
        /// </summary>
        private void OnEnable()
        {
            GraphFlowContainer.CallBasicEvent += OnCallBasicEvent;
            CollectAllGraphFlowData += OnCollectAllGraphFlowData;
            ApplyAllGraphFlowData += OnApplyAllGraphFlowData;

            GraphFlowContainer.SetQuest += OnSetQuest;
            GraphFlowContainer.TaskComplete += OnTaskComplete;

            GraphFlowContainer.SetStackTask += OnStackTask;
            GraphFlowContainer.SetStackTaskIndex += OnSetStackTaskIndex;
            GraphFlowContainer.GetQuestList += OnGetQuestList;
            GraphFlowContainer.GetActiveQuestDataList += OnGetActiveQuestDataList;
            GraphFlowContainer.QuestReward += OnQuestReward;

            CollectAllQuestData += OnCollectAllQuestData;
            ApplyAllQuestData += OnApplyAllQuestData;

            Refresh += OnRefresh;

            SaveEvent += OnSaveEvent;
            LoadEvent += OnLoadEvent;
            DeleteDatabase += OnDeleteDatabase;
        }

        private void OnDisable()
        {
            GraphFlowContainer.CallBasicEvent -= OnCallBasicEvent;
            CollectAllGraphFlowData -= OnCollectAllGraphFlowData;
            ApplyAllGraphFlowData -= OnApplyAllGraphFlowData;

            GraphFlowContainer.SetQuest -= OnSetQuest;
            GraphFlowContainer.TaskComplete -= OnTaskComplete;

            GraphFlowContainer.SetStackTask -= OnStackTask;
            GraphFlowContainer.SetStackTaskIndex -= OnSetStackTaskIndex;

            GraphFlowContainer.GetQuestList -= OnGetQuestList;
            GraphFlowContainer.GetActiveQuestDataList -= OnGetActiveQuestDataList;
            GraphFlowContainer.QuestReward -= OnQuestReward;
            CollectAllQuestData -= OnCollectAllQuestData;
            ApplyAllQuestData -= OnApplyAllQuestData;

            Refresh -= OnRefresh;

            SaveEvent -= OnSaveEvent;
            LoadEvent -= OnLoadEvent;
            DeleteDatabase -= OnDeleteDatabase;
        }

        /// <summary>
        /// Only calls whose key is "event" are handled; the node's own key is trimmed and
        /// lowercased first, so " QuestMode_On " matches "questmode_on".
        /// </summary>
        private void OnCallBasicEvent(string key, object data)
        {
            if (key == "event")
            {

                var eventData = (NodeCallEventData)data;
                Debug.LogFormat("<color=yellow>[" + eventData.key.Trim().ToLower() + "]</color>");

                switch (eventData.key.Trim().ToLower())
                {
                    case "graphflow":
                        GraphFlowContainer.EventListenerEvent?.Invoke(eventData.value);
                        break;

                    case "questmode_on":
                        if (GameManager.Instance != null)
                            StartCoroutine(GameManager.Instance.NS_SetPlayerInQuestMode(true));
                        break;
                    case "questmode_off":
                        if (GameManager.Instance != null)
                            GameManager.Instance.NS_EndQuestMode();
                        break;
                    case "showquestupdated":
                        {
                            if (GameManager.Instance != null)
                            {
                                // Throttles the HUD popup: events at t=10.0 and t=10.3 show one
                                // popup, because 10.3 − 10.0 = 0.3 < 0.5. The story system is
                                // still notified for both.
                                if (Time.time - _lastUiCall >= 0.5f)
                                {
                                    _lastUiCall = Time.time;
                                    // eventData.value must parse as an integer index into
                                    // questList; "3" shows the localized title of questList[3]
                                    // under the "questTitle" filter.
                                    GameManager.Instance.playerHud.ShowQuestMsgUi(GetLocalizedText(this.questList[int.Parse(eventData.value)].title, "questTitle"), false, false);

                                }
                                NewStorySystemManager.Instance.CallQuestUpdated(eventData.value);
                            }
                        }
                        break;
                    case "showquestcompleted":
                        if (GameManager.Instance != null)
                        {
                            if (Time.time - _lastUiCall >= 0.5f)
                            {
                                _lastUiCall = Time.time;
                                // Same lookup as the updated case, but the last argument is true
                                // for a completed quest.
                                GameManager.Instance.playerHud.ShowQuestMsgUi(GetLocalizedText(this.questList[int.Parse(eventData.value)].title, "questTitle"), false, true);

                            }
                            NewStorySystemManager.Instance.CallQuestCompleted(eventData.value);
                        }
                        break;
                    case "special_addrelicinmuseum":
                        NewStorySystemManager.NS_AddItemInMuseum?.Invoke(eventData.value);
                        break;
                    case "show_middle_comics":
                        if (GameManager.Instance != null)
                            NewStorySystemManager.NS_OnShowMiddleComics?.Invoke(eventData.value);
                        break;
                    // DEPRECATED
                    case "meet_npc":
                        Debug.LogWarning("Deprecated!");
                        NewStorySystemManager.Instance.CallMeetNpc(eventData.value);
                        break;


                    default:
                        break;
                }

                // Runs after the switch for every "event" call in multiplayer, whatever the key.
                // The value is parsed as a quest index and that quest's full data is sent; a value
                // that is not a number throws, and the exception is written to the console only.
                if (CoreManager.Instance.IsMultiplayer)
                {
                    try
                    {
                        var questArrayId = Int32.Parse(eventData.value);
                        NS_MultiplayerHandler.Instance.Send_FullQuestDataByArrayId(questArrayId);
                    }
                    catch (Exception e)
                    {

                        Console.WriteLine(e);
                    }
                }
            }
        }

        /// <summary>
        /// A state of -1 matches every quest; any other value returns only quests whose data.state
        /// equals it.
        /// </summary>
        private void OnGetQuestList(int state, Action<List<GraphFlowContainer>> callback)
        {
            var filter = this.questList.FindAll(x => (x.data.state == state || state == -1));
            callback?.Invoke(filter);
        }

        /// <summary>
        /// Resolves through the lazily loaded content asset, so the first call may trigger the
        /// Resources load.
        /// </summary>
        public static string GetLocalizedText(string key, string filter = "text") => GameContentContainer.localizationUtility.GetText(key, filter);

        #region GETTER SETTER Graph Flow Data

        private void OnCollectAllGraphFlowData(Action<List<GraphFlowData>> callback)
        {
            // The list holds the containers' own data objects, so the callback sees live state and
            // not copies.
            var data = this.graphFlowList.ConvertAll(x => x.data);
            callback?.Invoke(data);
        }
        /// <summary>
        /// Merges saved state into matching graph flows by id. Saved entries with no matching id
        /// are ignored, and flows missing from the save keep their current values.
        /// </summary>
        private void OnApplyAllGraphFlowData(List<GraphFlowData> data)
        {
            foreach (var item in graphFlowList)
            {
                var reloadData = data.FirstOrDefault(x => x.id == item.data.id);
                if (reloadData != null)
                {
                    item.data.state = reloadData.state;
                    item.data.isPinned = reloadData.isPinned;
                    item.data.dailyInteraction = reloadData.dailyInteraction;
                    item.data.interactions = reloadData.interactions;
                    item.data.afterWedding = reloadData.afterWedding;

                    // Stacks and tasks are matched by id too; only stack state and task isDone are
                    // restored, so the structure defined on the container wins over the saved one.
                    foreach (var stack in item.data.taskStackDataList)
                    {
                        var reloadStack = reloadData.taskStackDataList.FirstOrDefault(x => x.id == stack.id);
                        if (reloadStack != null)
                        {
                            stack.state = reloadStack.state;
                            foreach (var task in stack.taskList)
                            {
                                var reloadTask = reloadStack.taskList.FirstOrDefault(x => x.id == task.id);
                                if (reloadTask != null)
                                {
                                    task.isDone = reloadTask.isDone;
                                }
                            }
                        }
                    }
                    // Unlike the fields above, the one-time node list is replaced as a whole with
                    // the saved entries.
                    item.data.oneTimeNodeDataList.Clear();
                    foreach (var item2 in reloadData.oneTimeNodeDataList)
                    {
                        item.data.oneTimeNodeDataList.Add(item2);
                    }
                }
            }
        }

        #endregion

        #region GETTER SETTER Quest Data

        /// <summary>
        /// questId is an index into questList, so an index out of range throws.
        /// </summary>
        public void UpdateQuestState(int questId, int questState)
        {
            Debug.Log($"Received quest array Id {questId} and questState {questState}");
            this.questList[questId].data.state = questState;
        }

        public void UpdateTaskState(int questId, int taskId, int taskState)
        {
            Debug.Log($"Received questId {questId} and taskId {taskId}, state {taskState}");
            // taskId is an index into the quest's taskStackDataList and sets a stack's state, not
            // a single task's.
            this.questList[questId].data.taskStackDataList[taskId].state = taskState;
        }

        public void UpdateQuestOverall(int questId)
        {
            Debug.Log("Updating overall quests...");
            // Invoke cannot pass arguments, so the index is kept in a field for CallUpdateDelayed,
            // which runs 0.2 seconds after the quest is pinned.
            _tempQuestArrayId = questId;
            var _tempQuest = this.questList[questId];
            InjectionQuestMenu.Instance.PinQuest(true, _tempQuest);
            Invoke(nameof(CallUpdateDelayed), 0.2f);
        }

        private void CallUpdateDelayed()
        {
            NewStorySystemManager.Instance.CallQuestUpdated(_tempQuestArrayId.ToString());
        }


        /// <summary>
        /// Debounces refresh calls: each call cancels the pending run and schedules a new one 0.5 s
        /// later, so a burst of calls leads to one RunAllActiveQuest. When the new story is not
        /// running, the pending run is cancelled and nothing is scheduled.
        /// </summary>
        private void OnRefresh()
        {
            CancelInvoke(nameof(RunAllActiveQuest));

            if (!CoreManager.Instance.IsNewStoryRunning)
                return;

            Invoke(nameof(RunAllActiveQuest), 0.5f);
        }


        /// <summary>
        /// Replays every quest in the ACTIVE state, in list order.
        /// </summary>
        private void RunAllActiveQuest()
        {
            foreach (var item in questList)
            {
                if (item.data.state == GraphFlowState.ACTIVE)
                {

                    item.Play();
                }
            }
        }

        private void OnCollectAllQuestData(Action<List<GraphFlowData>> callback)
        {
            var data = this.questList.ConvertAll(x => x.data);
            callback?.Invoke(data);
        }

        /// <summary>
        /// Same merge as OnApplyAllGraphFlowData, applied to questList.
        /// </summary>
        private void OnApplyAllQuestData(List<GraphFlowData> data)
        {
            foreach (var item in questList)
            {
                var reloadData = data.FirstOrDefault(x => x.id == item.data.id);
                if (reloadData != null)
                {
                    item.data.isPinned = reloadData.isPinned;
                    item.data.state = reloadData.state;
                    item.data.dailyInteraction = reloadData.dailyInteraction;
                    item.data.interactions = reloadData.interactions;
                    item.data.afterWedding = reloadData.afterWedding;

                    foreach (var stack in item.data.taskStackDataList)
                    {
                        var reloadStack = reloadData.taskStackDataList.FirstOrDefault(x => x.id == stack.id);
                        if (reloadStack != null)
                        {
                            stack.state = reloadStack.state;
                            foreach (var task in stack.taskList)
                            {
                                var reloadTask = reloadStack.taskList.FirstOrDefault(x => x.id == task.id);
                                if (reloadTask != null)
                                {
                                    task.isDone = reloadTask.isDone;
                                }
                            }
                        }
                    }
                    item.data.oneTimeNodeDataList.Clear();
                    foreach (var item2 in reloadData.oneTimeNodeDataList)
                    {
                        item.data.oneTimeNodeDataList.Add(item2);
                    }
                }
            }
        }

        private void OnGetActiveQuestDataList(Action<List<GraphFlowContainer>> callback)
        {
            var filter = this.questList.Where(x => x.data.state == GraphFlowState.ACTIVE).ToList();
            callback?.Invoke(filter);
        }
        /// <summary>
        /// Called after a task completes. For each ACTIVE quest that contains the task, every
        /// unfinished stack whose tasks are all done or optional is closed; an empty task list
        /// counts as finished because TrueForAll returns true on empty input. The quest is
        /// completed once every stack is DONE or optional.
        /// </summary>
        private void CheckAllQuestComplete(string taskId)
        {
            var quests = GetQuestByTaskID(taskId);
            foreach (var quest in quests)
            {
                if (quest.data.state == GraphFlowState.ACTIVE)
                {
                    for (int i = 0; i < quest.data.taskStackDataList.Count; i++)
                    {
                        var item = quest.data.taskStackDataList[i];
                        if (item.state != GraphFlowState.DONE)
                        {
                            var reg = item.taskList.TrueForAll(x => x.isDone || x.isOptional);
                            if (reg)
                            {
                                // The next stack is opened only when this one was the running
                                // stack; for the last stack i + 1 is out of range, and
                                // OnSetStackTaskIndex swallows the resulting exception.
                                if (item.state == GraphFlowState.STACK_ACTIVE)
                                {
                                    GraphFlowContainer.SetStackTaskIndex?.Invoke(quest.data.id, i + 1, 1); // set next as active
                                }
                                var data = new NodeSetStackTaskData()
                                {
                                    id = item.id,
                                    index = i,
                                    state = GraphFlowState.DONE
                                };
                                // Goes through the SetStackTask delegate, which looks the stack up
                                // again by id across all quests and takes the first match.
                                GraphFlowContainer.SetStackTask?.Invoke(data);
                            }
                        }
                    }

                    var taskStackReg = quest.data.taskStackDataList.TrueForAll(x => x.state == GraphFlowState.DONE || x.isOptional);
                    if (taskStackReg)
                    {
                        // Goes through the SetQuest delegate into OnSetQuest, which moves an
                        // Active quest to Complete, unpins it and raises QuestReward.
                        var data = new NodeSetQuestData();
                        data.id = quest.data.id;
                        data.state = (int)GraphFlowContainer.QuestStateTypes.Complete;
                        data.label = quest.name;
                        GraphFlowContainer.SetQuest?.Invoke(data);
                    }
                }
            }
        }
        /// <summary>
        /// Only logs each reward with its localized label; nothing is granted here.
        /// </summary>
        private void OnQuestReward(QuestRewardData rewardData, GraphFlowContainer graphFlowContainer)
        {
            foreach (var item in rewardData.rewardList)
            {
                var label = graphFlowContainer.GetLocalizedText(item.label);
                Debug.Log(string.Format("<color=yellow>[{0}] Reward | x {1}  :::  {2} </color>", item.key, item.amount, label));

            }
        }

        /// <summary>
        /// Applies a requested state according to the quest's current one: None may only become
        /// Active, Active may only become Complete, and Complete only logs. Any other pairing is
        /// ignored.
        /// </summary>
        private void OnSetQuest(NodeSetQuestData questData)
        {
            var data = (GraphFlowContainer.QuestStateTypes)questData.state;
            var findData = GetGraphFlowByID(questData.id);
            if (findData != null)
            {
                switch ((GraphFlowContainer.QuestStateTypes)findData.data.state)
                {
                    case GraphFlowContainer.QuestStateTypes.None:
                        {
                            if (data == GraphFlowContainer.QuestStateTypes.Active)
                            {
                                // Starting a quest opens its first stack (index 0, state 1), then
                                // marks the quest active and pinned and tells the story system to
                                // refresh.
                                GraphFlowContainer.SetStackTaskIndex?.Invoke(findData.data.id, 0, 1);
                                findData.data.state = (int)data;
                                findData.data.isPinned = true;
                                Debug.Log(string.Format("<color=lime>[{0}] Quest </color>  {1}", data, questData.id));
                                GraphFlowContainer.PinQuest?.Invoke(findData.data, true);
                                NewStorySystemManager.Instance.CallQuestUpdated("");
                            }
                            break;
                        }
                    case GraphFlowContainer.QuestStateTypes.Active:
                        {
                            if (data == GraphFlowContainer.QuestStateTypes.Complete)
                            {
                                if (findData.data.state != GraphFlowState.DONE)
                                {
                                    // The PinQuest listeners are told before isPinned is cleared;
                                    // the reward then uses this quest's questReward data.
                                    GraphFlowContainer.PinQuest?.Invoke(findData.data, false);
                                    findData.data.isPinned = false;
                                    findData.data.state = (int)data;
                                    Debug.Log(string.Format("<color=lime>[{0}] Quest </color>  {1}", data, questData.label));
                                    GraphFlowContainer.QuestReward?.Invoke(findData.data.questReward, findData);
                                    NewStorySystemManager.Instance.CallQuestUpdated("");
                                }
                            }
                            break;
                        }
                    case GraphFlowContainer.QuestStateTypes.Complete:
                        {
                            Debug.Log(string.Format("<color=lime>[{0}] Quest </color>  {1}", ((GraphFlowContainer.QuestStateTypes)findData.data.state), questData.id));
                        }
                        break;

                    default:
                        break;
                }
            }
            else
            {
                Debug.Log("<color=#f66>Quest not found! you need register inside <b>(GraphFlowManager > Quest List)</b></color>");
            }


        }

        /// <summary>
        /// Looks up the stack by id across all quests and overwrites its state; a missing id only
        /// logs.
        /// </summary>
        private void OnStackTask(NodeSetStackTaskData stackTaskData)
        {
            var data = (GraphFlowContainer.StackTaskStateTypes)stackTaskData.state;
            var findData = GetStackTaskByID(stackTaskData.id);
            if (findData != null)
            {
                findData.state = stackTaskData.state;
                Debug.Log(string.Format("<color=cyan>[{0}] Stack </color>  {1}", ((GraphFlowContainer.StackTaskStateTypes)findData.state), findData.id));
            }
            else
            {
                Debug.Log("<color=#f66>Stack Task Error! check register list <b>(GraphFlowManager > Quest List)</b> </color>");
            }
        }
        /// <summary>
        /// Any failure is swallowed: an unknown id gives a null container and an out-of-range index
        /// throws, and in both cases nothing changes.
        /// </summary>
        private void OnSetStackTaskIndex(string graphFlowId, int stackIndex, int state)
        {
            var findData = GetGraphFlowByID(graphFlowId);
            try
            {
                findData.data.taskStackDataList[stackIndex].state = state;
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Marks a task done only when all quests containing it are ACTIVE and its stack is the
        /// running stack; the early returns skip the completion check as well. An unknown id makes
        /// data null, so the isDone read throws; the exception is logged and CheckAllQuestComplete
        /// still runs.
        /// </summary>
        private void OnTaskComplete(NodeCheckTaskData taskData)
        {

            TaskData data = this.GetTaskDataByID(taskData.id);
            try
            {

                if (data.isDone)
                    return;

                var _quest = GetQuestByTaskID(data.id);
                // Dialog doesn't trigger before quest is active!
                if (_quest == null || _quest.Any(x => x.data.state != GraphFlowState.ACTIVE))
                    return;

                var _stack = GetStackTaskByTaskID(data.id);
                if (_stack == null || _stack.state != GraphFlowState.STACK_ACTIVE)
                    return;

                data.isDone = true;
                Debug.Log(string.Format("<color=yellow>[{0}] Task </color>  {1}", data.isDone, data.id));
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("<color=#f66>Task Error :: Try 'refresh' Task ID </color> {0}", e));
            }
            CheckAllQuestComplete(taskData.id);
        }

        /// <summary>
        /// Searches questList only and returns the first container whose data.id matches, or null.
        /// </summary>
        GraphFlowContainer GetGraphFlowByID(string id)
        {
            return questList.FirstOrDefault(x => x.data.id == id);
        }

        TaskStackData GetStackTaskByID(string id)
        {
            return questList.SelectMany(x => x.data.taskStackDataList).FirstOrDefault(x => x.id == id);
        }
        /// <summary>
        /// Returns the first stack, in quest order, that holds a task with this id, or null.
        /// </summary>
        TaskStackData GetStackTaskByTaskID(string id)
        {
            for (int i = 0; i < questList.Count; i++)
            {
                foreach (var stack in questList[i].data.taskStackDataList)
                {
                    foreach (var task in stack.taskList)
                    {
                        if (task.id == id)
                            return stack;
                    }
                }
            }
            return null;

        }

        TaskData GetTaskDataByID(string id)
        {
            return questList.SelectMany(x => x.data.taskStackDataList)
            .SelectMany(x => x.taskList)
            .FirstOrDefault(task => task.id == id);
        }

        /// <summary>
        /// A quest is added once per matching task, so a quest holding the same task id twice
        /// appears twice; an id found nowhere gives an empty list, not null.
        /// </summary>
        private List<GraphFlowContainer> GetQuestByTaskID(string id)
        {
            List<GraphFlowContainer> quests = new List<GraphFlowContainer>();
            for (int i = 0; i < questList.Count; i++)
            {
                foreach (var stack in questList[i].data.taskStackDataList)
                {
                    foreach (var task in stack.taskList)
                    {
                        if (task.id == id)
                            quests.Add(questList[i]);
                    }
                }
            }
            return quests;
        }

        #endregion

        /// <summary>
        /// Waits one second before loading, then fires the static LoadEvent, so every enabled
        /// manager runs OnLoadEvent.
        /// </summary>
        private IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);
            LoadEvent?.Invoke();
        }
        /// <summary>
        /// Saving stops early when the new story is not running, when a multiplayer peer is not the
        /// master client, or when PlayerManager is required but missing.
        /// </summary>
        public void OnSaveEvent()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
                return;


            if (CoreManager.Instance.IsMultiplayer && !CoreManager.Instance.IsMasterClient)
            {
                Debug.Log("Only master client can save quests (story database).");
                return;
            }


            if (_usePlayerManagerSlot && PlayerManager.Instance == null)
            {
                Debug.LogError("PlayerManager.Instance does not exist!");
                return;
            }

            Debug.Log("Saving new story database...");

            int _slot = PlayerManager.Instance.GetSaveSlotSelected;


            string _dirQuest;
            // Key example: slot 2, DLC flag non-zero, multiplayer gives "2_NSdlc_MP_QuestData",
            // and "2_NSdlc_MP_QuestData.txt" in file mode.
            if (PlayerPrefs.GetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile) != 0)
            {
                if (CoreManager.Instance.IsMultiplayer) _dirQuest = $"{_slot}_{DLC_NAME_PREFIX_MP}_{questFileName}";
                else _dirQuest = $"{_slot}_{DLC_NAME_PREFIX_SP}_{questFileName}";
            }
            else
            {
                if (CoreManager.Instance.IsMultiplayer) _dirQuest = $"{_slot}_{VANILLA_NAME_PREFIX_MP}_{questFileName}";
                else _dirQuest = $"{_slot}_{VANILLA_NAME_PREFIX_SP}_{questFileName}";
            }


            // The callback runs while the delegate is invoked, so the quest blob is written before
            // the graph flow key is built. It serializes the whole database, including whatever
            // graphFlowDataList it held at that moment.
            CollectAllQuestData?.Invoke(
            data =>
            {
                if (database == null) database = new DatabaseData();
                if (database.questDataList == null) database.questDataList = new List<GraphFlowData>();
                database.questDataList = data;
                string dataJson = JsonUtility.ToJson(database);
                if (isSaveToFile)
                    SaveDataToFile(_dirQuest + extension, dataJson);
                else
                    PlayerPrefs.SetString(_dirQuest, dataJson);
            }
            );


            string _dirFlow;
            if (PlayerPrefs.GetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile) != 0)
            {
                if (CoreManager.Instance.IsMultiplayer) _dirFlow = $"{_slot}_{DLC_NAME_PREFIX_MP}_{graphFlowDataFileName}";
                else _dirFlow = $"{_slot}_{DLC_NAME_PREFIX_SP}_{graphFlowDataFileName}";
            }
            else
            {
                if (CoreManager.Instance.IsMultiplayer) _dirFlow = $"{_slot}_{VANILLA_NAME_PREFIX_MP}_{graphFlowDataFileName}";
                else _dirFlow = $"{_slot}_{VANILLA_NAME_PREFIX_SP}_{graphFlowDataFileName}";
            }


            // The graph flow blob also carries the quest list collected just above, since both
            // lists live in the same object.
            CollectAllGraphFlowData?.Invoke(
                 data =>
                 {
                     if (database == null) database = new DatabaseData();
                     if (database.graphFlowDataList == null) database.graphFlowDataList = new List<GraphFlowData>();
                     database.graphFlowDataList = data;
                     string dataJson = JsonUtility.ToJson(database);
                     if (isSaveToFile)
                         SaveDataToFile(_dirFlow + extension, dataJson);
                     else
                         PlayerPrefs.SetString(_dirFlow, dataJson);
                 }
            );

            Debug.Log($"<color=lime>Quest :: {_dirQuest}  |  Graphflow :: {_dirFlow}</color>");
        }
        /// <summary>
        /// Loading is not limited to the master client. It reads the quest blob, replaces the
        /// database and applies its quest list, then reads the graph flow blob, replaces the
        /// database again and applies its graph flow list.
        /// </summary>
        public void OnLoadEvent()
        {

            if (!CoreManager.Instance.IsNewStoryRunning)
                return;

            if (_usePlayerManagerSlot && PlayerManager.Instance == null)
            {
                Debug.LogError("PlayerManager.Instance does not exist!");
                return;
            }

            Debug.Log("Loading new story database...");

            int _slot = PlayerManager.Instance.GetSaveSlotSelected;

            string _data = "";

            string _dirQuest;
            if (PlayerPrefs.GetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile) != 0)
            {
                if (CoreManager.Instance.IsMultiplayer) _dirQuest = $"{_slot}_{DLC_NAME_PREFIX_MP}_{questFileName}";
                else _dirQuest = $"{_slot}_{DLC_NAME_PREFIX_SP}_{questFileName}";
            }
            else
            {
                if (CoreManager.Instance.IsMultiplayer) _dirQuest = $"{_slot}_{VANILLA_NAME_PREFIX_MP}_{questFileName}";
                else _dirQuest = $"{_slot}_{VANILLA_NAME_PREFIX_SP}_{questFileName}";
            }


            if (isSaveToFile)
                _data = LoadDataFromFile(_dirQuest + extension);
            else
                _data = PlayerPrefs.GetString(_dirQuest, "");

            this.database = JsonUtility.FromJson<DatabaseData>(_data);

            // When the quest data parses to null, the method returns before the graph flow data is
            // read.
            if (this.database == null)
                return;

            ApplyAllQuestData?.Invoke(this.database.questDataList);


            string _data2 = "";


            string _dirFlow;
            if (PlayerPrefs.GetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile) != 0)
            {
                if (CoreManager.Instance.IsMultiplayer) _dirFlow = $"{_slot}_{DLC_NAME_PREFIX_MP}_{graphFlowDataFileName}";
                else _dirFlow = $"{_slot}_{DLC_NAME_PREFIX_SP}_{graphFlowDataFileName}";
            }
            else
            {
                if (CoreManager.Instance.IsMultiplayer) _dirFlow = $"{_slot}_{VANILLA_NAME_PREFIX_MP}_{graphFlowDataFileName}";
                else _dirFlow = $"{_slot}_{VANILLA_NAME_PREFIX_SP}_{graphFlowDataFileName}";
            }



            if (isSaveToFile)
                _data2 = LoadDataFromFile(_dirFlow + extension);
            else
                _data2 = PlayerPrefs.GetString(_dirFlow, "");

            this.database = JsonUtility.FromJson<DatabaseData>(_data2);

            if (this.database == null)
                return;

            ApplyAllGraphFlowData?.Invoke(this.database.graphFlowDataList);

            Debug.Log($"<color=lime>Quest :: {_dirQuest}  |  Graphflow :: {_dirFlow}</color>");


        }
        /// <summary>
        /// Removes both stored blobs for the current slot, DLC flag and mode; the in-memory quest
        /// and graph flow data are not changed.
        /// </summary>
        public void OnDeleteDatabase()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
                return;

            if (_usePlayerManagerSlot && PlayerManager.Instance == null)
            {
                Debug.LogError("PlayerManager.Instance does not exist!");
                return;
            }

            int _slot = PlayerManager.Instance.GetSaveSlotSelected;

            ClearQuestData();
            ClearGraphFlowData();
            Debug.Log($"Data base for New Story deleted for slot {_slot}!");
        }
        /// <summary>
        /// Builds the same key as save and load, so it deletes exactly the entry those methods use
        /// for the current slot and mode.
        /// </summary>
        public void ClearQuestData()
        {
            if (_usePlayerManagerSlot && PlayerManager.Instance == null)
            {
                Debug.LogError("PlayerManager.Instance does not exist!");
                return;
            }

            int _slot = PlayerManager.Instance.GetSaveSlotSelected;

            string _dir;
            if (PlayerPrefs.GetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile) != 0)
            {
                if (CoreManager.Instance.IsMultiplayer) _dir = $"{_slot}_{DLC_NAME_PREFIX_MP}_{questFileName}";
                else _dir = $"{_slot}_{DLC_NAME_PREFIX_SP}_{questFileName}";
            }
            else
            {
                if (CoreManager.Instance.IsMultiplayer) _dir = $"{_slot}_{VANILLA_NAME_PREFIX_MP}_{questFileName}";
                else _dir = $"{_slot}_{VANILLA_NAME_PREFIX_SP}_{questFileName}";
            }

            if (isSaveToFile)
                DeleteQuestDataFile(_dir + extension);
            else
                PlayerPrefs.DeleteKey(_dir);

            Debug.Log($"<color=lime>Clear QuestData :: {_dir}</color>");
        }

        public void ClearGraphFlowData()
        {
            if (_usePlayerManagerSlot && PlayerManager.Instance == null)
            {
                Debug.LogError("PlayerManager.Instance does not exist!");
                return;
            }

            int _slot = PlayerManager.Instance.GetSaveSlotSelected;

            string _dir;
            if (PlayerPrefs.GetInt(PlayerManager.Instance.GetPlayerPrefDlcSaveFile) != 0)
            {
                if (CoreManager.Instance.IsMultiplayer) _dir = $"{_slot}_{DLC_NAME_PREFIX_MP}_{graphFlowDataFileName}";
                else _dir = $"{_slot}_{DLC_NAME_PREFIX_SP}_{graphFlowDataFileName}";
            }
            else
            {
                if (CoreManager.Instance.IsMultiplayer) _dir = $"{_slot}_{VANILLA_NAME_PREFIX_MP}_{graphFlowDataFileName}";
                else _dir = $"{_slot}_{VANILLA_NAME_PREFIX_SP}_{graphFlowDataFileName}";
            }


            if (isSaveToFile)
                DeleteGraphFlowDataFile(_dir + extension);
            else
                PlayerPrefs.DeleteKey(_dir);

            Debug.Log($"<color=lime>Clear Graphflow :: {_dir}</color>");
        }

        /// <summary>
        /// StreamWriter replaces any existing file, and WriteLine adds a trailing newline after the
        /// JSON.
        /// </summary>
        private void SaveDataToFile(string filePath, string data)
        {
            Debug.Log("DATAPATH >>  " + GetDataPath(filePath));
            using (StreamWriter streamWriter = new StreamWriter(GetDataPath(filePath)))
            {
                streamWriter.WriteLine(data);
            }
        }

        /// <summary>
        /// A missing file returns an empty string. Lines are joined without separators, so the
        /// newline written by SaveDataToFile is dropped.
        /// </summary>
        private string LoadDataFromFile(string filePath)
        {
            if (!File.Exists(GetDataPath(filePath)))
                return "";

            Debug.Log("Load PATH >>  " + GetDataPath(filePath));

            string data = "";
            using (StreamReader streamReader = new StreamReader(GetDataPath(filePath)))
            {
                while (!streamReader.EndOfStream)
                {
                    data += streamReader.ReadLine();
                }
            }

            return data;
        }

        private void DeleteQuestDataFile(string filePath)
        {
            if (!File.Exists(GetDataPath(filePath)))
                return;

            File.Delete(GetDataPath(filePath));
        }

        private void DeleteGraphFlowDataFile(string filePath)
        {
            if (!File.Exists(GetDataPath(filePath)))
                return;

            File.Delete(GetDataPath(filePath));
        }

        /// <summary>
        /// Every file operation resolves relative names under Unity's per-application persistent
        /// data folder.
        /// </summary>
        private string GetDataPath(string path)
        {
            return Path.Combine(Application.persistentDataPath, path);
        }


        /// <summary>
        /// Calls ResetData on each quest container; graphFlowList and stored data are left as they
        /// are.
        /// </summary>
        public void ResetQuestTempData()
        {
            for (int i = 0; i < this.questList.Count; i++)
            {
                this.questList[i].ResetData();
            }
            Debug.Log("All quests reset!");
        }

        /// <summary>
        /// Index handed from UpdateQuestOverall to CallUpdateDelayed; a later call before the delay
        /// ends overwrites it.
        /// </summary>
        private int _tempQuestArrayId = 0;
    }

}
