using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    /// <summary>
    /// Save data for all quests.
    /// </summary> 
    [Serializable]
    public class QuestSaveData
    {
        [Header("======== ALL QUESTS")]
        [SerializeField] private int questId;
        [SerializeField] private int phaseRunning;
        [SerializeField] private bool completed;
        /// <summary> Mark it as important, so it will appear at the top of the notebook. </summary>
        [SerializeField] private bool pined;
        [SerializeField] private QuestType questType;
        [SerializeField] private bool _canCompleteByItemCollect;
        [SerializeField] private bool _canCompleteByBuildSomething;
        
        // ONLY GAME EVENTS
        [Header("======== OPEN QUESTS TYPE ONLY")]
        /// <summary> The prop ID that this quest will be on. </summary>
        [Tooltip("The prop ID that this quest will be on.")]
        [SerializeField] private int propIdReference;
        /// <summary> Number of times this quest was completed by the player. </summary>
        [Tooltip("Number of times the player did the same quest and successfully finished.")]
        [SerializeField] private int timesCompletedSameQuest;
        /// <summary> Number of times this quest was not completed by the player. </summary>
        [Tooltip("Number of times the player did the same quest and failed to finish.")]
        [SerializeField] private int timesFailedSameQuest;
        /// <summary> How many days left to complete this. </summary>
        [Tooltip("How many days left to complete.")]
        [SerializeField] private int daysLeftToComplete;
        
        /// <summary> Default constructor to start itself. </summary>
        public QuestSaveData()
        {
            questId = -1;
            phaseRunning = 0;
            completed = false;
            pined = false;
            questType = QuestType.SideQuest;
            _canCompleteByItemCollect = false;
            _canCompleteByBuildSomething = false;
            propIdReference = -1;
            timesCompletedSameQuest = 0;
            timesFailedSameQuest = 0;
            daysLeftToComplete = 0;
        }

        #region OBJECT STUFFS
        /// <summary> Id of the quest.</summary>
        public int GetQuestId => questId;
        /// <summary> Phase that the quest is running at the moment.</summary>
        public int GetPhaseRunning => phaseRunning;
        /// <summary> If the quest was completed or not.</summary>
        public bool IsCompleted => completed;
        /// <summary> If this quest is pinned. If so, it will appear in the notebook with higher priority. </summary>
        public bool IsPined => pined;
        /// <summary> Type of this quest.</summary>
        public QuestType GetQuestType => questType;
        /// <summary> If you can complete this quest by collecting items only.</summary>
        public bool CanCompleteByItemCollect => _canCompleteByItemCollect;
        /// <summary> If you can complete this quest by building something.</summary>
        public bool CanCompleteByBuildSomething => _canCompleteByBuildSomething;

        /// <summary> If this is an open quest, return the prop id that is assigned. Return -1 if it is not applied. </summary>
        public int GetPropIdReference => propIdReference;
        /// <summary> Return how many times the player have done the same quest and completed it. </summary>
        public int GetTimesCompletedSameQuest => timesCompletedSameQuest;
        /// <summary> Return how many times the player have done the same quest and failed it. </summary>
        public int GetTimesFailedSameQuest => timesFailedSameQuest;
        /// <summary> If there is no time, return just 0. </summary>
        public int GetDaysLeftToComplete => daysLeftToComplete;
        #endregion
        
        #region CLASS SETTER STUFFS
        /// <summary> Set the quest id that this phase is running.</summary>
        public int SetQuestId
        {
            set => questId = value;
        }
        
        /// <summary> Set the phase being run from the current quest.</summary>
        public int SetPhaseRunning
        {
            set => phaseRunning = value;
        }
        
        /// <summary> Toggle quest completion.</summary>
        public bool SetCompleted
        {
            set => completed = value;
        }

        /// <summary> Mark this quest as important, so it will appear at the first list. </summary>
        public void SetPined(bool toggle)
        {
            pined = toggle;
        }
        
        /// <summary> Set the quest type. (Open or Side)</summary>
        public void SetQuestType(QuestType qType)
        {
            questType = qType;
        }

        /// <summary> True if collecting items can complete this quest. </summary>
        public void SetCanCompleteByItemCollect(bool toggle)
        {
            _canCompleteByItemCollect = toggle;
        }
        
        /// <summary> True to make this quest only completed when build something. </summary>
        public void SetCanCompleteByBuildSomething(bool toggle)
        {
            _canCompleteByBuildSomething = toggle;
        }

        /// <summary> Set the prop id if this is an open quest. Set to -1 to clear it. </summary>
        public void SetPropIdReference(int id)
        {
            propIdReference = id;
        }

        /// <summary> Add 1 more to number of times completed this quest. </summary>
        public void AddTimesCompletedSameQuest()
        {
            timesCompletedSameQuest++;
        }
        
        /// <summary> Add 1 more to number of times failed this quest. </summary>
        public void AddTimesFailedSameQuest()
        {
            timesFailedSameQuest++;
        }
        
        /// <summary> Set number of max days to finish this quest. </summary>
        public void SetDaysLeftToComplete(int days)
        {
            daysLeftToComplete = days;
        }
        
        /// <summary> Decrease 1 day left to finish this quest. </summary>
        public void DecreaseDaysLeft()
        {
            daysLeftToComplete--;
        }
        #endregion
    }
}
