using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    /// <summary>
    /// Will check quests when it starts. If the player have already done certain quests and quest phases, destroy this object.
    /// </summary> 
    public class QuestObjectChecker : JokerBehaviour
    {
        // CHECK - ON START
        [Header("======== CHECK - ON START")]
        [Tooltip("Quest reference.")]
        [SerializeField] private QuestData questData;
        
        // CHECK - PER CALL
        [Header("======== CHECK - PER CALL")]
        [Tooltip("Quest reference.")]
        [SerializeField] private int questId = -1;
        [Tooltip("Quest reference phase.")]
        [SerializeField] private int questPhase = -1;
        
        private void OnEnable()
        {
            GameManager.OnQuestPhaseFinish += CheckQuest;
        }
        
        private void OnDisable()
        {
            GameManager.OnQuestPhaseFinish -= CheckQuest;
        }
        
        private void Start()
        {
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>NOT RUNNING BECAUSE OF NEW STORY MODE!</color>");
                Destroy(gameObject);
            }
            #endregion
            CheckQuest(-1, questPhase);
        }
        
        /// <summary> Check quest on call. </summary>
        private void CheckQuest(int qId, int qPhase)
        {
            #region Check if playing new story game
            if (CoreManager.Instance.IsNewStoryRunning)
                return;
            #endregion
            
            // Check if should check by call. If so, check for the reference.
            if (questId != -1 && questPhase != -1)
            {
                if (questId == qId && questPhase == qPhase)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            
            // Check if the player have already finished this quest.
            for (int i = 0; i < GameManager.Instance.GetSavedDataWorld.GetQuestsList.Count; i++)
            {
                var questSave = GameManager.Instance.GetSavedDataWorld.GetQuestsList[i];
                if (questSave.GetQuestId == questData.GetQuestId)
                {
                    // Check if the player is in this phase.
                    if (questSave.GetPhaseRunning <= questPhase && !questSave.IsCompleted) break;

                    // Check if has finished the quest.
                    Destroy(gameObject);
                    return;
                }
            }
        }
    }
}
