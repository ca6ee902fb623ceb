/*
 * Shows one NPC in a relationship list. A cover can hide the entry, SetNpcInformation fills in the
 * name and a percentage, and OnSelect toggles the percentage, heart and character box and plays a
 * select sound.
 */
using MyScripts.GameCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public class UiNpcRelationshipBtn : JokerBehaviour
    {
        [SerializeField] private Button uiNpcButton;
        [SerializeField] private GameObject uiNpcInfo;
        [SerializeField] private GameObject uiNpcCover;
        [SerializeField] private TextMeshProUGUI uiNpcText;
        [SerializeField] private TextMeshProUGUI uiNpcName;

        [Header("OnSelect Data")]
        [SerializeField] private GameObject heartImage;
        [SerializeField] private GameObject characterBox;
        [SerializeField] private AudioSource selectSound;
        
        /*================================+
        | FUNCTIONS
        +================================*/
        public void ToggleNpcCover(bool toggle)
        {
            uiNpcCover.SetActive(toggle);
            uiNpcInfo.SetActive(!toggle);
            // Covering or uncovering the entry also resets it to the unselected look.
            OnSelect(false);
        }

        public void SetNpcInformation(int status, string npcName)
        {
            // The status is shown as a percentage, e.g. 75 becomes "75%".
            uiNpcText.text = status + "%";
            uiNpcName.text = npcName;
        }

        public void OnSelect(bool selected)
        {
            uiNpcText.gameObject.SetActive(selected);
            heartImage.SetActive(selected);
            characterBox.SetActive(selected);
            
            // The sound plays only when the entry is selected, not when it is deselected.
            if (selected)
            {
                selectSound.Play();
            }
        }

    }
}
