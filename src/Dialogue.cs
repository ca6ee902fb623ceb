/*
 * Shows a dialogue window with one option when the graph flow raises a "dialogue" event, then
 * reports the confirmation back to it. While enabled, the component listens on the static
 * GraphFlowContainer.CallBasicEvent. A matching event fills in the avatar, title and localized
 * texts, then shows the panel. Ok hides the panel and sends 0 back to the flow.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow.Runtime;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class Dialogue : MonoBehaviour
{
    public CanvasGroup canvas;
    public Image fieldAvatar;
    public TMP_Text fieldTitle;
    public TMP_Text fieldMessage;
    public TMP_Text fieldOptionALabel;

    private void OnEnable()
    {
        // The panel is hidden on every enable and stays hidden until a matching event arrives.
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
        if (key == "dialogue")
        {
            // The cast throws InvalidCastException if a "dialogue" event carries anything other
            // than NodeDialogueData.
            NodeDialogueData data = (NodeDialogueData)value;
            fieldAvatar.sprite = GetImage(data.faceset, data.emotion);
            fieldTitle.text = ((GameContentContainer.FacesetTypes)data.faceset).ToString();
            fieldMessage.text = GraphFlowManager.GetLocalizedText(data.message, "text");
            fieldOptionALabel.text = GraphFlowManager.GetLocalizedText(data.optionALabel, "text");

            canvas.gameObject.SetActive(true);
        }
    }

    Sprite GetImage(int faceset, int emotion)
    {
        return GraphFlowManager.GameContentContainer.GetSprite(faceset, emotion);
    }

    public void Ok()
    {
        canvas.gameObject.SetActive(false);
        GraphFlowContainer.Send(0);
    }

}
