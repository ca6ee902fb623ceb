/*
 * Shows a quest pinned on screen: its title with the current phase, and an item list. The list's
 * background is shown only when that list is non-empty. Calls are ignored while a new story is
 * running.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;

namespace MyScripts.GameDesign.Ui
{
    public class UiQuestPined : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI questTitle;
        [SerializeField] private TextMeshProUGUI questItems;
        [SerializeField] private GameObject questBg;

        [SerializeField, ReadOnly] private int questId;

        public int GetQuestId => questId;

        public void SetQuestDetails(int qId, string title, string phase, string itemsList)
        {
            // Returns before storing anything, so the id and texts from the previous call remain.
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                return;
            }
            
            questId = qId;
            questTitle.text = title + ": " + phase;
            questTitle.text = GameManager.Instance.GetTextReplacedByCodes(true, questTitle.text, GameManager.Instance.GetChatAnswerColor);
            
            questBg.SetActive(itemsList != "");
            
            questItems.text = itemsList;
        }
    }
}
