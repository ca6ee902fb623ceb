/*
 * Shows a dialogue panel driven by the static GraphFlowContainer.CallBasicEvent. A "dialogue"
 * event fills in the avatar, speaker name and message, and shows a single continue button. A
 * "dialogue-choice" event fills in up to three option buttons and hides any button whose localized
 * label is empty. Pressing any button hides the panel and sends the chosen index back through
 * GraphFlowContainer.Send. Start wires the buttons once, the event subscription lasts from
 * OnEnable to OnDisable, and both Start and the handler do nothing unless CoreManager reports the
 * new story running.
 */
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zalbeto.GraphFlow.Runtime
{
    public class InjectionDialogue : MonoBehaviour
    {
        public GameObject uiRoot;
        public GameObject uiChat;
        public GameObject uiAnswers;
        public Image fieldAvatar;
        public TMP_Text fieldTitle;
        public TMP_Text fieldMessage;
        public TMP_Text fieldOptionALabel;
        public TMP_Text fieldOptionBLabel;
        public TMP_Text fieldOptionCLabel;
        public Button buttonContinue;
        public Button buttonOptionA;
        public Button buttonOptionB;
        public Button buttonOptionC;

        public GameObject buttonA;
        public GameObject buttonB;
        public GameObject buttonC;

        void Start()
        {
            // If the story is not running at Start, no button listeners are attached, and they are
            // not added later because Start runs only once per component.
            if (!CoreManager.Instance.IsNewStoryRunning) return;

            // Continue and option A both send index 0, so a plain dialogue advances the graph
            // exactly like picking the first option.
            buttonContinue.onClick.AddListener(() => Choice(0));
            buttonOptionA.onClick.AddListener(() => Choice(0));
            buttonOptionB.onClick.AddListener(() => Choice(1));
            buttonOptionC.onClick.AddListener(() => Choice(2));
        }

        void OnEnable()
        {
            // The panel is hidden on every enable and stays hidden until a matching event arrives.
            uiRoot.SetActive(false);
            GraphFlowContainer.CallBasicEvent += OnBasicEvent;
        }

        void OnDisable()
        {
            GraphFlowContainer.CallBasicEvent -= OnBasicEvent;
        }

        void OnBasicEvent(string key, object value)
        {
            if (!CoreManager.Instance.IsNewStoryRunning) return;

            if (key == "dialogue")
            {
                uiAnswers.SetActive(false);
                NodeDialogueData data = (NodeDialogueData)value;
                fieldAvatar.sprite = GraphFlowManager.GameContentContainer.GetSprite(data.faceset, data.emotion);
                // A Sprite converts to bool through UnityEngine.Object's implicit check, so a
                // missing sprite for this faceset and emotion hides the image instead of drawing
                // an empty box.
                fieldAvatar.enabled = fieldAvatar.sprite;
                // The faceset number is cast to FacesetTypes, and the enum member's name becomes
                // the title, unless that name is hero.
                fieldTitle.text = OverridePlayerName(((GameContentContainer.FacesetTypes)data.faceset).ToString());
                fieldMessage.text = GraphFlowManager.GetLocalizedText(data.message, "text");
                fieldOptionALabel.text = GraphFlowManager.GetLocalizedText(data.optionALabel, "text");
                uiChat.SetActive(true);
                uiRoot.SetActive(true);
                buttonContinue.gameObject.SetActive(true);

                SetUiFocus();
            }
            else if (key == "dialogue-choice")
            {
                uiAnswers.SetActive(true);
                NodeDialogueChoiceData data = (NodeDialogueChoiceData)value;
                fieldAvatar.sprite = GraphFlowManager.GameContentContainer.GetSprite(data.faceset, data.emotion);
                fieldAvatar.enabled = fieldAvatar.sprite;
                fieldTitle.text = OverridePlayerName(((GameContentContainer.FacesetTypes)data.faceset).ToString());
                fieldMessage.text = GraphFlowManager.GetLocalizedText(data.message, "text");
                fieldOptionALabel.text = GraphFlowManager.GetLocalizedText(data.optionALabel, "text");
                fieldOptionBLabel.text = GraphFlowManager.GetLocalizedText(data.optionBLabel, "text");
                fieldOptionCLabel.text = GraphFlowManager.GetLocalizedText(data.optionCLabel, "text");
                uiChat.SetActive(true);
                uiRoot.SetActive(true);
                buttonContinue.gameObject.SetActive(false);
                // Each button's visibility follows its localized label. For example, if only
                // optionCLabel localizes to an empty string, A and B show and C hides, and the
                // indices 0 and 1 still match their positions.
                buttonOptionA.gameObject.SetActive(!string.IsNullOrEmpty(fieldOptionALabel.text));
                buttonOptionB.gameObject.SetActive(!string.IsNullOrEmpty(fieldOptionBLabel.text));
                buttonOptionC.gameObject.SetActive(!string.IsNullOrEmpty(fieldOptionCLabel.text));
            }
        }

        string OverridePlayerName(string newName)
        {
            // The match ignores case, so "Hero" and "HERO" are both replaced by the stored player
            // name.
            if (newName.ToLower() == "hero")
                return GraphFlowManager.GameContentContainer.PlayerName;
            return newName;
        }

        void Choice(int index)
        {
            // The panel is hidden before Send, so an event raised during Send can show it again
            // without being hidden afterward.
            uiChat.SetActive(false);
            uiRoot.SetActive(false);
            GraphFlowContainer.Send(index);
        }

        void SetUiFocus()
        {
            GameManager.Instance.SetUiFocus();
        }
    }
}
