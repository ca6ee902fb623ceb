/*
 * Gives scene code a static handle for editing quests in the world save. Completing a quest sets
 * the completed flag on the quest with that ID. Updating replaces the record with that quest ID,
 * or appends the given record when none exists. Both methods reach the list through
 * GameManager.Instance, so that singleton and its world save must exist before either is called.
 */
using MyScripts.GameDesign.Quests;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Writes quest progress into the world save: completes a quest, or stores its updated record.
    /// </summary>
    public class DatabaseManager : MonoBehaviour
    {
        #region Static Inicialization
        public static DatabaseManager Instance { get; private set; }
        #endregion

        private void Awake()
        {
            Instance = this;
        }

        public void CompleteQuestOnList(int questId)
        {
            QuestSaveData quest = GameManager.Instance.GetSavedDataWorld.GetQuestsList.Find(x => x.GetQuestId == questId);
            if (quest == null)
            {
                Debug.LogWarning("DatabaseManager: no quest " + questId + " to complete.");
                return;
            }
            quest.SetCompleted = true;
        }

        public void UpdateQuestOnList(int questId, QuestSaveData questSaveData)
        {
            var quests = GameManager.Instance.GetSavedDataWorld.GetQuestsList;
            int index = quests.FindIndex(x => x.GetQuestId == questId);
            if (index < 0)
            {
                quests.Add(questSaveData);
            }
            else
            {
                quests[index] = questSaveData;
            }
        }
    }
}
