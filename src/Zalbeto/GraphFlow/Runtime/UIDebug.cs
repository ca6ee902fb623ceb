/*
 * Builds a UI Toolkit debug panel that lets a tester start quests and NPC graph flows and change
 * the world state held in a GameContentContainer. In Awake it fills the questList and itemList
 * scroll views and the npcList box. Their contents come from the manager's quest list, the
 * container's items and every NPCTypes name. The buttons, radio groups and toggle are wired so
 * that each UI change either writes straight into the container's fields or raises the static
 * events on GraphFlowManager and GraphFlowContainer. All wiring happens once, and the handlers
 * then act on each interaction.
 */
using System.Collections.Generic;
using System.Linq;
using Zalbeto.GraphFlow.DataContainers;
using UnityEngine;
using UnityEngine.UIElements;

namespace Zalbeto.GraphFlow.Runtime
{
    public class UIDebug : MonoBehaviour
    {
        public GraphFlowManager graphFlowManager;
        public GameContentContainer gameContentContainer;
        public UIDocument doc;

        [System.Serializable]
        public class NPCClass
        {
            public GameContentContainer.NPCTypes npcType;
            public GraphFlowContainer graphFlow;
        }

        public List<NPCClass> npcContainerList = new List<NPCClass>();


        private void Awake()
        {
            var root = doc.rootVisualElement;
            var npcTemplate = Resources.Load<VisualTreeAsset>("NPCButton");
            var scrollViewQuests = root.Q<ScrollView>("questList");
            // Clears any placeholder children from the layout before the generated buttons are
            // added.
            scrollViewQuests.Clear();

            foreach (var graphFlow in graphFlowManager.questList)
            {
                Button btnQuest = new Button();
                btnQuest.text = $"{graphFlow.name}";

                // Quest buttons always play their graph flow with NPCTypes.None, so no particular
                // NPC is involved.
                btnQuest.clicked += () => { graphFlow.Play(GameContentContainer.NPCTypes.None); };

                scrollViewQuests.Add(btnQuest);
            }

            var scrollViewItems = root.Q<ScrollView>("itemList");
            scrollViewItems.Clear();
            {
                foreach (var item in gameContentContainer.itemList)
                {
                    Button btn = new Button();
                    btn.text = $"x{item.amount}  {item.label}";
                    // The press handler decrements the amount and the click handler increments it.
                    // When both fire for one click, the amount ends where it started, and the only
                    // lasting effect is the "test" event.
                    btn.RegisterCallback<MouseDownEvent>(x =>
                    {
                        item.amount--;
                        btn.text = $"x{item.amount}  {item.label}";
                    });
                    btn.RegisterCallback<ClickEvent>(x =>
                    {
                        item.amount++;
                        btn.text = $"x{item.amount}  {item.label}";
                        GraphFlowContainer.EventListenerEvent?.Invoke("test");
                    });
                    scrollViewItems.Add(btn);
                }
            }


            // These buttons only raise the static Refresh and ResetDailyInteraction events;
            // whatever subscribes to them does the actual work.
            root.Q<Button>("questRefresh").clicked += () => { GraphFlowManager.Refresh?.Invoke(); };

            root.Q<Button>("resetDailyInteraction").clicked +=
                () => { GraphFlowContainer.ResetDailyInteraction?.Invoke(); };


            // The group's value is the index of the chosen choice, cast directly to the enum. This
            // relies on the enum's values running 0, 1, 2 in the same order that GetNames lists
            // them.
            root.Q<RadioButtonGroup>("dayTime").choices = System.Enum.GetNames(typeof(GameContentContainer.DayTimeTypes));
            root.Q<RadioButtonGroup>("dayTime").RegisterValueChangedCallback(evt =>
            {
                gameContentContainer.dayTime = (GameContentContainer.DayTimeTypes)evt.newValue;
            });

            root.Q<RadioButtonGroup>("equipped").choices = System.Enum.GetNames(typeof(GameContentContainer.EquippedTypes));
            root.Q<RadioButtonGroup>("equipped").RegisterValueChangedCallback(evt =>
            {
                gameContentContainer.equipped = (GameContentContainer.EquippedTypes)evt.newValue;
            });

            root.Q<RadioButtonGroup>("specialDay").choices = System.Enum.GetNames(typeof(GameContentContainer.SpecialDayTypes));
            root.Q<RadioButtonGroup>("specialDay").RegisterValueChangedCallback(evt =>
            {
                gameContentContainer.specialDay = (GameContentContainer.SpecialDayTypes)evt.newValue;
            });

            var birthday = root.Q<Toggle>("birthday");
            birthday.RegisterValueChangedCallback(x => { gameContentContainer.birthday = x.newValue; });
            // The callback is registered before the initial value is set, and
            // SetValueWithoutNotify keeps that initial sync from writing back into the container.
            birthday.SetValueWithoutNotify(gameContentContainer.birthday);


            // Every NPCTypes name, None included, gets its own card from the NPCButton template.
            string[] npcArray = System.Enum.GetNames(typeof(GameContentContainer.NPCTypes));

            Label marriedLabel = root.Q<Label>("marriedLabel");
            var scrollViewNPCs = root.Q<GroupBox>("npcList");

            scrollViewNPCs.Clear();

            {
                foreach (var npc in npcArray)
                {
                    var template = npcTemplate.CloneTree();
                    template.Q<Label>("name").text = npc;
                    // If gameContentContainer is null, the null-conditional yields no sprite and
                    // the card keeps an empty image.
                    template.Q<VisualElement>("img").style.backgroundImage = new StyleBackground(gameContentContainer
                        ?.GetSprite(
                            (int)System.Enum.Parse(typeof(GameContentContainer.NPCTypes), npc),
                            1));

                    var btn = template.Q<Button>();
                    // Pressing a card records that NPC as married and shows its name in
                    // marriedLabel, even if no graph flow is mapped to it.
                    btn.RegisterCallback<MouseDownEvent>(x =>
                    {
                        gameContentContainer.married =
                            (GameContentContainer.NPCTypes)System.Enum.Parse(
                                typeof(GameContentContainer.NPCTypes), npc);

                        marriedLabel.text = npc;
                    });

                    btn.RegisterCallback<ClickEvent>(x =>
                    {
                        // The first npcContainerList entry with a matching type is used. With no
                        // match, the click does nothing beyond the married change made on press.
                        var graph = npcContainerList.FirstOrDefault(b =>
                            b.npcType == (GameContentContainer.NPCTypes)System.Enum.Parse(
                                typeof(GameContentContainer.NPCTypes), npc));

                        if (graph != null)
                        {
                            graph.graphFlow.Play(GameContentContainer.NPCTypes.None);
                        }
                    });
                    scrollViewNPCs.Add(template);
                }
            }
        }
    }
}
