/*
 * Gives one scene NPC a temporary quest behaviour and takes it away when a chosen quest phase
 * finishes. Two seconds after Start, PrepareCall finds the Npc-tagged object whose NpcController
 * id matches npcToGet and caches it. It then registers a tracker built from the start quest id and
 * phase, the animation id and the move target. CheckQuest listens to
 * GameManager.OnQuestPhaseFinish while the component is enabled. It removes that tracker by the
 * start quest id once the configured end id and phase arrive. Neither step does anything while
 * CoreManager reports a new story running.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.Utilities;
using UnityEngine;
using GameManager = MyScripts.GameDesign.GameLogic.GameManager;

namespace MyScripts.GameDesign.Quests
{
    public class QuestCustomNpc : JokerBehaviour
    {
        [Header("======== SETUP")] [SerializeField] 
        private int questIdOnStart = -1;

        [SerializeField] 
        private int questPhaseOnStart = -1;

        [SerializeField] 
        private int questIdOnEnd = -1;

        [SerializeField] 
        private int questPhaseOnEnd = -1;

        [Tooltip ("It will get the NPC from the scene and set custom behavior.")] [SerializeField] 
        private CharacterIds npcToGet;

        [Tooltip ("New position to move NPC to.")] [SerializeField] 
        private Transform positionToMoveNpc;

        [Tooltip ("If it is idle, leave -1.")] [SerializeField] 
        private int animationIdToPlay = -1;

        [ReadOnly] [SerializeField] 
        private NpcController npcTemporaryScript;

        #region MonoSetup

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
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>DESTROYING BECAUSE OF NEW STORY MODE!</color>");
                Destroy(gameObject);
                return;
            }

            // PrepareCall runs two seconds later rather than now, so the tag search sees whichever
            // NPCs exist at that moment.
            Invoke(nameof(PrepareCall), 2.0f);
        }

        #endregion

        private void PrepareCall()
        {
            if (CoreManager.Instance.IsNewStoryRunning) return;

            // get from scene
            var getNpcs = GameObject.FindGameObjectsWithTag("Npc");

            // search in the scene and find this one to change its settings
            foreach (var n in getNpcs)
            {
                var getNpcScript = n.GetComponent<NpcController>();
                // The first NPC with a matching id wins, and the loop stops there; later NPCs
                // sharing that id are ignored.
                if (getNpcScript.GetNpcIdType != npcToGet) continue;
                npcTemporaryScript = getNpcScript;
                break;
            }

            // error check
            if (npcTemporaryScript == null)
            {
                Debug.LogError("ERROR: NPC not found for the QuestCustomNpc.");
                return;
            }

            // get quest data setup
            var qTracker = new QuestCustomNpcTracker
            {
                QuestId = questIdOnStart.ToString(),
                QuestPhase = questPhaseOnStart
            };

            // do track setup
            npcTemporaryScript.QuestTrack_Add(qTracker, animationIdToPlay, positionToMoveNpc);
        }

        // check on what phase we are in the quest
        private void CheckQuest(int qId, int qPhase)
        {
            // The end check below needs both end fields to differ from -1. Leaving either at -1
            // means the tracker is never removed here.
            if (CoreManager.Instance.IsNewStoryRunning) return;

            // check if finish phase is right
            if (questIdOnEnd != -1 && questPhaseOnEnd != -1)
                if (questIdOnEnd == qId && questPhaseOnEnd == qPhase && npcTemporaryScript != null)
                    npcTemporaryScript.QuestTrack_Remove(questIdOnStart.ToString());
        }
    }
}
