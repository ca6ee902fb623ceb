/*
 * Points the camera at a target for a set time during a scripted quest step, then raises a static
 * finish callback and destroys its own game object. Start picks the target. With moveBackToPlayer
 * set, it takes the player's camera target and calls GameManager.PlayerSetControlled. Otherwise it
 * hands the editor-assigned transform to CameraController. Update counts down only while a target
 * exists.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    public class QuestCustomMoveCamera : JokerBehaviour
    {
        /// <summary>
        /// Static, so one subscriber list is shared by every instance; it is raised from Update
        /// just before that instance destroys itself.
        /// </summary>
        public static System.Action OnQuestCustomMoveFinished;

        [Tooltip("It will move the camera target back to player.")] [SerializeField]
        private bool moveBackToPlayer;

        [Tooltip("Target should be defined already in the Editor if it is not the player.")] [SerializeField]
        private Transform targetTransform;

        [Tooltip("Timer to kill this game object and call the Action.")] [SerializeField]
        private float timerToFinish = 5f;

        private void Start()
        {
            if (CoreManager.Instance.IsNewStoryRunning)
            {
                Debug.Log("<color=blue>DESTROYING BECAUSE OF NEW STORY MODE!</color>");
                Destroy(gameObject);
                return;
            }

            if (moveBackToPlayer)
            {
                // get player
                var player = GameObject.FindWithTag("Player");
                targetTransform = player.GetComponent<CharacterHandler>().GetCameraTarget;

                GameManager.Instance.PlayerSetControlled();
            }
            else
            {
                if (targetTransform == null)
                {
                    Debug.LogError("ERROR: target is null in QuestCustomMoveCamera");
                    // Returning here leaves targetTransform null, so Update never counts down, the
                    // callback is never raised and this object stays alive.
                    return;
                }

                CameraController.Instance.SetTarget(targetTransform);
            }
        }

        private void Update()
        {
            if (targetTransform == null) return;

            timerToFinish -= Time.deltaTime;

            if (timerToFinish <= 0.0f)
            {
                // if we need to execute any other action
                OnQuestCustomMoveFinished?.Invoke();

                // remove this quest call prefab
                Destroy(gameObject);
            }
        }
    }
}
