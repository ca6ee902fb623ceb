/*
 * Shows a three-option choice window when the graph flow raises a "dialogue-choice" event, and
 * returns the picked option's index to the flow. While enabled, the component listens on the
 * static GraphFlowContainer.CallBasicEvent. A matching event fills in the avatar, title, message
 * and three localized option labels, then shows the panel. Choice hides the panel and sends the
 * given index back.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DialogueChoice : MonoBehaviour
{
    public CanvasGroup canvas;
    public Image fieldAvatar;
    public TMP_Text fieldTitle;
    public TMP_Text fieldMessage;
    public TMP_Text fieldOptionALabel;
    public TMP_Text fieldOptionBLabel;
    public TMP_Text fieldOptionCLabel;

    private void OnEnable()
    {
        // The panel starts hidden on every enable, so it appears only after a matching event.
        canvas.gameObject.SetActive(false);
        GraphFlowContainer.CallBasicEvent += OnBasicEvent;
    }

    private void OnDisable()
    {
        // Unsubscribing stops the static event from calling this component while it is disabled or
        // after it is destroyed.
        GraphFlowContainer.CallBasicEvent -= OnBasicEvent;
    }

    void OnBasicEvent(string key, System.Object value)
    {
        if (key == "dialogue-choice")
        {
            // The cast throws InvalidCastException if the payload is not NodeDialogueChoiceData.
            NodeDialogueChoiceData data = (NodeDialogueChoiceData)value;
            fieldAvatar.sprite = GetImage(data.faceset, data.emotion);
            fieldTitle.text = ((GameContentContainer.FacesetTypes)data.faceset).ToString();
            fieldMessage.text = GraphFlowManager.GetLocalizedText(data.message, "text");
            fieldOptionALabel.text = GraphFlowManager.GetLocalizedText(data.optionALabel, "text");
            fieldOptionBLabel.text = GraphFlowManager.GetLocalizedText(data.optionBLabel, "text");
            fieldOptionCLabel.text = GraphFlowManager.GetLocalizedText(data.optionCLabel, "text");

            canvas.gameObject.SetActive(true);
        }
    }

    Sprite GetImage(int faceset, int emotion)
    {
        return GraphFlowManager.GameContentContainer.GetSprite(faceset, emotion);
    }

    /// <summary>
    /// The index is sent to GraphFlowContainer.Send unchanged, so each option button must pass its
    /// own value.
    /// </summary>
    public void Choice(int index)
    {
        canvas.gameObject.SetActive(false);
        GraphFlowContainer.Send(index);
    }
}
