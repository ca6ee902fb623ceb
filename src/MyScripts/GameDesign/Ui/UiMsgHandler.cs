/*
 * Represents one entry in the HUD's message list. SetupMsgData stores the message definition and
 * its saved state and shows the localized title. SelectMsg hands both to PlayerHud, and
 * PlayHighlight plays the HUD's highlight sound. UiMsgDetails only groups a message detail view's
 * text and button references for the inspector.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using TMPro;
using UnityEngine;

namespace MyScripts.GameDesign.Ui
{
    [System.Serializable]
    public class UiMsgDetails
    {
        public TextMeshProUGUI MsgTitle;
        public TextMeshProUGUI CharacterName;
        public TextMeshProUGUI DateField;
        public TextMeshProUGUI TextMessage;
        public GameObject ButtonDelete;
    }
    
    public class UiMsgHandler : JokerBehaviour
    {
        [SerializeField]
        private PlayerHud playerHud;
        [SerializeField]
        private TextMeshProUGUI uiMsgTitle;
        
        private Messages.MessageData _msgData;
        private Messages.MessageSaveData _msgSavedData;

        private void Start ()
        {
            playerHud = GameManager.Instance.GetPlayerHud;
        }

        public void SetupMsgData (Messages.MessageData msg, Messages.MessageSaveData msgSave)
        {
            _msgData = msg;
            _msgSavedData = msgSave;

            // The title comes from the dialogue localization keyed by the message's title code, so
            // msg must not be null.
            uiMsgTitle.text = Language_GetDialogues(_msgData.GetTitleCode);
        }

        public void SelectMsg()
        {
            // Fetched again in case Start has not run yet, and PlayHighlight does the same.
            if (playerHud == null)
            {
                playerHud = GameManager.Instance.GetPlayerHud;
            }
            
            playerHud.SelectMessage(_msgData, _msgSavedData);
        }

        public void PlayHighlight()
        {
            if (playerHud == null)
            {
                playerHud = GameManager.Instance.GetPlayerHud;
            }

            playerHud.GetAudioHighlight.Play();
        }
    }
}
