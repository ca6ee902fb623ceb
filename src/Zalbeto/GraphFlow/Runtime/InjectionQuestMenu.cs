/*
 * Drives a quest journal screen as a single instance: a quest list filtered by active or completed
 * state, a detail panel for the selected quest, and a list of pinned quests. Lists are requested
 * through GraphFlowContainer.GetQuestList with a callback. Each reply restarts a coroutine that
 * clears the root, waits for end of frame and instantiates one thumbnail per quest.
 * GraphFlowContainer's static quest, task, pin and basic events trigger these refreshes. Pinning
 * sets isPinned and broadcasts PinQuest, which comes back through OnPinQuest to rebuild the pinned
 * list. Every entry point does nothing unless CoreManager reports the new story running.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;

namespace Zalbeto.GraphFlow.Runtime
{
    public class InjectionQuestMenu : MonoBehaviour
    {
        public Button buttonActiveQuest;
        public Button buttonDesactiveQuest;
        public TMP_Text fieldLabel;
        public Button buttonToggleActiveCompleteQuest;
        public TMP_Text fieldTitle;
        public TMP_Text fieldDescription;
        public TMP_Text fieldReward;
        public GameObject questListRoot;
        public GameObject questListThumb;
        public GameObject questPinListRoot;
        public GameObject questPinThumb;
        public GameObject questDescriptionRoot;
        public GameObject uiRewardLabel;
        public GameObject uiRewardBox;
        /// <summary>
        /// The quest shown in the detail panel; null hides that panel and the reward and pin
        /// controls. The private PinQuest dereferences it, so the pin buttons must stay hidden
        /// while it is null, which RefreshPinButton ensures.
        /// </summary>
        GraphFlowContainer currentGraphFlow;

        /// <summary>
        /// These handles let a new list reply stop the rebuild still running for that root, so two
        /// rebuilds never fill the same root at once.
        /// </summary>
        Coroutine registerQuestRoutine;
        Coroutine registerPinQuestRoutine;
        /// <summary>
        /// 1 selects the list labelled "Active quests" and 2 the one labelled "Completed quests";
        /// ToggleQuestState is the only writer, so the value stays 1 or 2.
        /// </summary>
        int questState = 1;

        public static InjectionQuestMenu Instance { get; private set; }

        /// <summary>
        /// A second instance destroys its own GameObject and returns before wiring anything.
        /// Listeners are added only if the story is already running at Awake; otherwise the three
        /// buttons stay unwired.
        /// </summary>
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;

            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }


            buttonToggleActiveCompleteQuest.onClick.AddListener(ToggleQuestState);
            buttonActiveQuest.onClick.AddListener(() => PinQuest(true));
            buttonDesactiveQuest.onClick.AddListener(() => PinQuest(false));

            buttonActiveQuest.gameObject.SetActive(false);
            buttonDesactiveQuest.gameObject.SetActive(false);
        }

        /// <summary>
        /// Waits 5 seconds before the first fill of both lists and checks the story flag after the
        /// wait rather than before it.
        /// </summary>
        IEnumerator Start()
        {
            yield return new WaitForSeconds(5f);
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                yield break;
            }
            UpdateQuestList();
            UpdatePinQuestList();
        }

        /// <summary>
        /// Handlers on the static events are added here and removed in OnDisable, so a disabled
        /// menu stops reacting.
        /// </summary>
        private void OnEnable()
        {
            GraphFlowContainer.PinQuest += OnPinQuest;
            GraphFlowContainer.CallBasicEvent += OnBasicEvent;
            GraphFlowContainer.SetQuest += OnSetQuest;
            GraphFlowContainer.TaskComplete += OnTaskComplete;
        }

        private void OnDisable()
        {
            GraphFlowContainer.PinQuest -= OnPinQuest;
            GraphFlowContainer.CallBasicEvent -= OnBasicEvent;
            GraphFlowContainer.SetQuest -= OnSetQuest;
            GraphFlowContainer.TaskComplete -= OnTaskComplete;
        }

        /// <summary>
        /// Refreshes both lists after the half-second wait in DelayUpdate rather than at once.
        /// </summary>
        private void OnTaskComplete(NodeCheckTaskData data)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            StartCoroutine(DelayUpdate());
        }

        private IEnumerator DelayUpdate()
        {
            yield return new WaitForSeconds(.5f);
            UpdateQuestList();
            UpdatePinQuestList();
        }

        /// <summary>
        /// Only the "event" key triggers a refresh, and only of the main list; the pinned list is
        /// left as it is.
        /// </summary>
        private void OnBasicEvent(string key, object data)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            if (key == "event")
            {
                UpdateQuestList();
            }
        }

        private void OnSetQuest(NodeSetQuestData questData)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            UpdateQuestList();
        }

        /// <summary>
        /// Flips between 1 and 2, updates the header text to match and requests the list for the
        /// new state.
        /// </summary>
        private void ToggleQuestState()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            questState = (questState == 1) ? 2 : 1;

            fieldLabel.text = questState == 1 ? "Active quests" : "Completed quests";

            UpdateQuestList();
        }

        public void UpdateQuestList()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            // With no subscriber the null-conditional call does nothing and the list stays as it
            // was. The callback stops any running RegisterQuest before starting one for the new
            // reply.
            GraphFlowContainer.GetQuestList?.Invoke(questState, (List<GraphFlowContainer> questList) =>
            {
                if (registerQuestRoutine != null)
                {
                    StopCoroutine(registerQuestRoutine);
                }
                registerQuestRoutine = StartCoroutine(RegisterQuest(questList));
            });

        }

        /// <summary>
        /// Clears the list and the selection first. The first quest in the reply becomes selected,
        /// because currentGraphFlow is null only until the first Show. An empty reply leaves
        /// nothing selected, and RefreshPinButton then hides the detail, reward and pin UI.
        /// </summary>
        IEnumerator RegisterQuest(List<GraphFlowContainer> questList)
        {
            yield return ClearRoot(questListRoot);
            currentGraphFlow = null;
            questDescriptionRoot.SetActive(currentGraphFlow != null);
            for (int i = 0; i < questList.Count; i++)
            {
                GraphFlowContainer questItem = questList[i];

                GameObject obj = Instantiate(questListThumb, questListRoot.transform);
                // The thumbnail prefab must have a TMP_Text and a Button among its children; the
                // first of each that is found is used.
                TMP_Text title = obj.GetComponentInChildren<TMP_Text>();
                Button button = obj.GetComponentInChildren<Button>();
                title.text = GraphFlowManager.GetLocalizedText(questItem.title, "questTitle");
                // questItem is declared inside the loop, so each button's lambda captures its own
                // quest and not the last one.
                button.onClick.AddListener(() => Show(questItem));
                if (currentGraphFlow == null)
                {
                    Show(questItem);
                }
            }
            RefreshPinButton();
        }

        /// <summary>
        /// Fills the title, the description with active tasks appended, and a comma-separated
        /// reward line. Rewards (3, Wood) and (1, Key) give "3 Wood, 1 Key"; an empty reward list
        /// gives "".
        /// </summary>
        private void Show(GraphFlowContainer questItem)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            currentGraphFlow = questItem;
            fieldTitle.text = GraphFlowManager.GetLocalizedText(questItem.title, "questTitle");
            fieldDescription.text = GraphFlowManager.GetLocalizedText(questItem.description, "questDescription");
            fieldDescription.text += "\n" + AddTaskToDescription(questItem);

            string rew = "";

            for (int i = 0; i < questItem.data.questReward.rewardList.Count; i++)
            {
                RewardData reward = questItem.data.questReward.rewardList[i];
                if (i > 0)
                {
                    rew += ", ";
                }

                rew += $"{reward.amount} {reward.label}";
            }

            fieldReward.text = rew;
            RefreshPinButton();
        }

        /// <summary>
        /// Only task stacks in the Active state contribute. Each of their tasks adds a " - text"
        /// line inside one colour tag, and with no active stack the result is only the opening and
        /// closing tags.
        /// </summary>
        private string AddTaskToDescription(GraphFlowContainer questItem)
        {
            string msg = "";

            msg += $"<color=#ccffcc>";
            for (int i = 0; i < questItem.data.taskStackDataList.Count; i++)
            {
                if (questItem.data.taskStackDataList[i].state == TaskStackData.TypeState.Active)
                {
                    foreach (TaskData loc in questItem.data.taskStackDataList[i].taskList)
                    {
                        msg += $" - {GraphFlowManager.GetLocalizedText(loc.message, "tasks")} \n";
                    }
                }
            }

            msg += $"</color>";

            return msg;
        }

        /// <summary>
        /// The reward label, the reward box and one pin button show only for a selected quest whose
        /// data is Active: pin when it is unpinned, unpin when it is pinned. Every other case hides
        /// all four.
        /// </summary>
        private void RefreshPinButton()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            if (currentGraphFlow != null && currentGraphFlow.data != null)
            {
                if (currentGraphFlow.data.state == GraphFlowData.TypeState.Active)
                {
                    uiRewardLabel.SetActive(true);
                    uiRewardBox.SetActive(true);
                    buttonActiveQuest.gameObject.SetActive(!currentGraphFlow.data.isPinned);
                    buttonDesactiveQuest.gameObject.SetActive(currentGraphFlow.data.isPinned);
                }
                else
                {
                    uiRewardLabel.SetActive(false);
                    uiRewardBox.SetActive(false);
                    buttonActiveQuest.gameObject.SetActive(false);
                    buttonDesactiveQuest.gameObject.SetActive(false);
                }
            }
            else
            {
                uiRewardLabel.SetActive(false);
                uiRewardBox.SetActive(false);
                buttonActiveQuest.gameObject.SetActive(false);
                buttonDesactiveQuest.gameObject.SetActive(false);
            }
            questDescriptionRoot.SetActive(currentGraphFlow != null);
        }

        /// <summary>
        /// Asks for the list with -1 instead of questState; RegisterPinQuest then keeps only the
        /// entries whose isPinned is set.
        /// </summary>
        public void UpdatePinQuestList()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            GraphFlowContainer.GetQuestList?.Invoke(-1, (List<GraphFlowContainer> questList) =>
            {
                if (registerPinQuestRoutine != null)
                {
                    StopCoroutine(registerPinQuestRoutine);
                }
                registerPinQuestRoutine = StartCoroutine(RegisterPinQuest(questList));
            });
        }

        /// <summary>
        /// Yields a frame before each pinned thumbnail. The prefab must contain children at the two
        /// paths below; if either is missing, Find returns null and GetComponent throws. Task lines
        /// here carry no " - " prefix. The method ends with RefreshPinButton so that the buttons
        /// match the new pin state.
        /// </summary>
        IEnumerator RegisterPinQuest(List<GraphFlowContainer> questList)
        {
            yield return ClearRoot(questPinListRoot);

            foreach (GraphFlowContainer questItem in questList)
            {
                if (questItem.data.isPinned)
                {
                    yield return null;

                    GameObject obj = Instantiate(questPinThumb, questPinListRoot.transform);
                    TMP_Text title = obj.transform.Find("Img-BgTitle/Txt_QuestTitle").GetComponent<TMP_Text>();
                    TMP_Text miniDesc = obj.transform.Find("Img-BgItems/Txt_QuestItems").GetComponent<TMP_Text>();
                    title.text = GraphFlowManager.GetLocalizedText(questItem.title, "questTitle");

                    string msg = "";
                    msg += $"<color=#ccffcc>";
                    for (int i = 0; i < questItem.data.taskStackDataList.Count; i++)
                    {
                        if (questItem.data.taskStackDataList[i].state == TaskStackData.TypeState.Active)
                        {
                            foreach (TaskData loc in questItem.data.taskStackDataList[i].taskList)
                            {
                                msg += $"{GraphFlowManager.GetLocalizedText(loc.message, "tasks")} \n";
                            }
                        }
                    }

                    msg += $"</color>";

                    miniDesc.text = msg;
                }
            }
            RefreshPinButton();
        }

        /// <summary>
        /// Button handler for the selected quest: only an Active quest can be pinned, and any other
        /// state is forced to unpinned. The broadcast reaches OnPinQuest, which rebuilds the pinned
        /// list, and that rebuild ends by refreshing the buttons.
        /// </summary>
        private void PinQuest(bool flag)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            if (currentGraphFlow.data.state == GraphFlowData.TypeState.Active)
            {
                currentGraphFlow.data.isPinned = flag;
            }
            else
            {
                currentGraphFlow.data.isPinned = false;
            }

            GraphFlowContainer.PinQuest?.Invoke(currentGraphFlow.data, currentGraphFlow.data.isPinned);
        }

        /// <summary>
        /// Applies the same pin rule to any quest passed in, then also refreshes directly. The
        /// broadcast already triggers UpdatePinQuestList through OnPinQuest, so if that rebuild is
        /// still running, the second call stops it through the stored handle.
        /// </summary>
        public void PinQuest(bool flag, GraphFlowContainer questGraph)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }

            if (questGraph.data.state == GraphFlowData.TypeState.Active)
            {
                questGraph.data.isPinned = flag;
            }
            else
            {
                questGraph.data.isPinned = false;
            }

            GraphFlowContainer.PinQuest?.Invoke(questGraph.data, questGraph.data.isPinned);
            UpdatePinQuestList();
            RefreshPinButton();
        }

        /// <summary>
        /// Null data skips only the log; the pinned list is rebuilt either way.
        /// </summary>
        private void OnPinQuest(GraphFlowData data, bool flag)
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            if (data != null)
            {
                if (flag)
                {
                    Debug.Log($"PIN << {data.id}");
                }
                else
                {
                    Debug.Log($"UNPIN >> {data.id}");
                }
            }

            UpdatePinQuestList();
        }

        /// <summary>
        /// DestroyImmediate lowers childCount inside the loop. A deferred Destroy would leave child
        /// 0 in place, and the loop would never end. The end-of-frame wait comes before the caller
        /// adds new thumbnails.
        /// </summary>
        private IEnumerator ClearRoot(GameObject root)
        {
            while (root.transform.childCount > 0)
            {
                GameObject child = root.transform.GetChild(0).gameObject;
                DestroyImmediate(child);
            }

            yield return new WaitForEndOfFrame();

        }
    }
}
