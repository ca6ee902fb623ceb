using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    public class QuestCustomProp : JokerBehaviour
    {
        [Header("======== SETUP")] [SerializeField] 
        private int questIdOnEnd = -1;

        [SerializeField] 
        private int questPhaseOnEnd = -1;

        [Tooltip("Search this prop on the scene, based on gameObject name.")] [SerializeField]
        private string propNameToSearch;

        [Tooltip("Disable or enable the prop found in scene.")] [SerializeField]
        private bool disableTheProp;

        [Tooltip("Do not search (and disable) the prop name in case this will be destroyed.")]
        [SerializeField]
        private bool _dontSearchIfDestroy;

        [ReadOnly] [SerializeField] 
        private GameObject propSelected;

        private bool _willDestroy;

        #region MonoSetup

        private void OnEnable()
        {
            GameManager.OnQuestPhaseFinish += CheckQuest;
            GameManager.OnSubMapLoaded += PrepareCall;
        }

        private void OnDisable()
        {
            GameManager.OnQuestPhaseFinish -= CheckQuest;
            GameManager.OnSubMapLoaded -= PrepareCall;
        }

        private void Start()
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>DESTROYING BECAUSE OF NEW STORY MODE!</color>");
                Destroy(gameObject);
                return;
            }

            Invoke(nameof(PrepareCall), 2.0f);
        }

        #endregion

        private void PrepareCall()
        {
            // first, check if this still has to run or destroyed
            CheckQuestPhase();
            if (_willDestroy && _dontSearchIfDestroy) return;

            // error check
            if (string.IsNullOrEmpty(propNameToSearch)) return;

            // search
            if (propSelected == null)
            {
                propSelected = GameObject.Find(propNameToSearch);
            }

            if (propSelected == null)
            {
                Debug.Log("QuestCustomProp prop not found, waiting to be called again when a sub map loads.");
                return;
            }

            propSelected.SetActive(!disableTheProp);
        }

        // check quest phase WHEN IT FIRST LOADS; needed to add this because some quests might be already doing something 
        // so it will need to destroy/work with the prop 
        private void CheckQuestPhase()
        {
            var checkQuest = QuestManager.Instance.GetQuestBasedOnId(questIdOnEnd);
            if (GameManager.Instance.Quest_CheckIfPhaseReached(checkQuest, questPhaseOnEnd)) DisableProp();
        }

        // check on what phase we are in the quest
        private void CheckQuest(int qId, int qPhase)
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                DisableProp();
                return;
            }

            // check if finish phase is right
            if (questIdOnEnd != -1 && questPhaseOnEnd != -1)
                if (questIdOnEnd == qId && questPhaseOnEnd == qPhase)
                    DisableProp();
        }

        private void DisableProp()
        {
            _willDestroy = true;

            // disable if needed
            if (propSelected != null) propSelected.SetActive(disableTheProp);

            // destroy this prefab created to disable the selected prop
            Destroy(gameObject);
        }
    }
}
