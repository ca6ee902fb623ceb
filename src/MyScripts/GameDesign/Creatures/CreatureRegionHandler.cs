/*
 * Spawns creatures at one point while a player is nearby. Once the game first reaches the Playing
 * state it caches every object tagged Player. Each sub-map load or region sync then checks whether
 * the local player or, in multiplayer, the other player is in this point's region. If so, it
 * starts a repeating TrackPlayer poll, first after 2 s and then every 0.6 s; otherwise it stops
 * the poll and forgets its creatures. Each poll finds the nearest player and asks CreaturesManager
 * for a creature when in range, with a cap per visit. In multiplayer, clients other than the
 * master client skip the region check, so they never start the poll here.
 */
using System.Collections.Generic;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Creatures
{
    // This should be attached in singular spawn points from individual parents.
    public class CreatureRegionHandler : JokerBehaviour
    {
        [Header("======== NEW STORY SPECIAL")]
        // If the new story is running, then this will block the activation, because it will activate in the 100% story progress.
        [Tooltip("Should we block this spawn in case a quest is finished or a task?")]
        [SerializeField] private GraphFlowContainer _questRequiredToNotActivate;
        /// <summary>
        /// Index into the gating quest's taskStackDataList; it must be a valid index whenever the
        /// gating quest is set and the new story runs.
        /// </summary>
        [SerializeField] private int _questStackTaskId;
        /// <summary>
        /// When set and the new story is running, region checks stop before starting or cancelling
        /// the poll, so whatever tracking was running stays as it is.
        /// </summary>
        [SerializeField] private bool _cancelWithNewStory;
        
        [Header("======== SETUP")]
        [SerializeField] private CreaturesManager creaturesManager;
        [Tooltip("Is the player inside this region?")] 
        [SerializeField] private WorldScenesAndPoints region;
        [Tooltip("What type of enemies can this region spawn?")] 
        [SerializeField] private CreatureEnemyId[] enemiesToSpawn;
        [Tooltip("Minimum range to consider the player to be near.")]
        [SerializeField] private float distanceRange = 20f;
        [Tooltip("Maximum enemies that can be activated by this region.")] 
        [SerializeField] private int maxEnemiesToActivate = 2;
        [Tooltip("What is the base level of this spawn point for the enemies?")] 
        [SerializeField] private CreatureLevel _enemiesLevel;
        [Tooltip("Is the player in the same map as this region?")]
        [SerializeField, ReadOnly] private bool isPlayerInRegion;
        [Tooltip("Is the player inside the range?")]
        [SerializeField, ReadOnly] private bool isTrackingPlayer;
        [Tooltip("Is the player inside the range?")]
        [SerializeField, ReadOnly] private float currentDistanceFromPlayer;
        [Tooltip("Check times activated and if it can only be activated again if player moves away.")]
        [SerializeField, ReadOnly] private int timesActivatedByPlayer = 0;
        [Tooltip("Creature list activated.")] 
        [SerializeField, ReadOnly] private List<CreatureController> enemiesActivated = null;

        private Transform myTransform;
        private Transform[] playersTransforms = null;

        /// <summary>
        /// Set once players have been gathered; TrackPlayer does nothing until then.
        /// </summary>
        private bool _gotAllPlayers;
        
        [Header("======== QUEST SPECIAL CONDITION")]
        [Tooltip("If different than -1, then if the quest below is NOT completed, it will NOT spawn creatures.")]
        [SerializeField] private int _questIdToCancelSpawn = -1;
        
        /// <summary>
        /// Range plus a fixed 4-unit margin, so 20 gives 24 and this distance always sits beyond
        /// the spawn range.
        /// </summary>
        public float GetDistanceToDisable => distanceRange + 4f;
        public bool IsTrackingPlayer => isTrackingPlayer;

        private void OnDisable()
        {
            GameManager.OnSubMapLoaded -= OnMapLoadCheckRegions;
            GameManager.OnGameStateChange -= OnGameStateCheck;
            GameManager.OnRegionPlayerSync -= OnMapCheckRegionsByPlayer;
        }

        private void OnEnable()
        {
            GameManager.OnSubMapLoaded += OnMapLoadCheckRegions;
            GameManager.OnGameStateChange += OnGameStateCheck;
            GameManager.OnRegionPlayerSync += OnMapCheckRegionsByPlayer;
        }

        private void Start()
        {
            myTransform = GetComponent<Transform>();

            enemiesActivated = new List<CreatureController>();
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.DrawWireSphere(transform.position, distanceRange);
        }

        private void OnGameStateCheck()
        {
            // Players are gathered only at the first Playing state; later players are picked up
            // only when a cached transform turns null in TrackPlayer.
            if (_gotAllPlayers) return;
            
            if (GameManager.Instance.GetGameState == GameState.Playing)
            {
                SearchPlayers();
                _gotAllPlayers = true;
            }
        }

        private void OnMapCheckRegionsByPlayer()
        {
            OnMapLoadCheckRegions();
        }

        // Here it checks if the player is on the right region (map), and starts the tracking.
        private void OnMapLoadCheckRegions()
        {
            if (IsMultiplayer && !IsMasterClient) return;
            // Quickfix for the wrong setup of Starter Islands.
            if (PlayerManager.Instance.GetSavedDataWorld.GetStartingIslandId == 1 && region == WorldScenesAndPoints.StarterIsland) return;
            
            isPlayerInRegion = region == GameManager.Instance.GetLastWorldScenePoint;
            
            // In multiplayer either player's scene counts, so the region stays live while the
            // other player stands in it.
            if (IsMultiplayer && !isPlayerInRegion)
                isPlayerInRegion = region == GameManager.Instance.GetOtherPlayerWorldScene;

            if (_cancelWithNewStory && CoreManager.Instance.IsNewStoryRunning)
                return;
            
            if (isPlayerInRegion)
            {
                // Cancelling first makes repeated load or sync events restart a single poll
                // instead of stacking several.
                CancelInvoke("TrackPlayer");
                InvokeRepeating("TrackPlayer", 2f, 0.6f);
            }
            else
            {
                // Leaving the region frees the list cap for the next visit, but
                // timesActivatedByPlayer is not reset here.
                enemiesActivated.Clear();
                isTrackingPlayer = false;
                // Cancels the invoke.
                CancelInvoke("TrackPlayer");
            }
        }

        private void SearchPlayers()
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            playersTransforms = new Transform[players.Length];
            for (int i = 0; i < players.Length; i++)
            {
                playersTransforms[i] = players[i].transform;
            }
        }

        private void TrackPlayer()
        {
            // Just to prevent issues, in case the player moves to another place, while this is still checking.
            if (GameManager.Instance == null) return;
            if (GameManager.Instance.GetLocalPlayerController == null) return;
            if (playersTransforms == null) return;
            if (!_gotAllPlayers) return;
            if (_questIdToCancelSpawn >= 0 && !GameManager.Instance.Quest_CheckIfHasQuestCompleted(_questIdToCancelSpawn)) return;
            if (PlayerManager.Instance.GetSavedDataWorld.GetStartingIslandId == 1 && region == WorldScenesAndPoints.StarterIsland) return;
            
            // 1. Check distance player to start makes enemies.
            currentDistanceFromPlayer = 999;
            // The search starts at 999, so the first player sets the minimum; with no players it
            // stays 999 and nothing spawns unless distanceRange is at least 999.
            for (int i = 0; i < playersTransforms.Length; i++)
            {
                // A destroyed player compares equal to null in Unity; the cache is rebuilt and
                // this tick is skipped.
                if (playersTransforms[i] == null)
                {
                    SearchPlayers();
                    return;
                }
                
                float distance = Vector3.Distance(myTransform.position, playersTransforms[i].position);
                if (distance < currentDistanceFromPlayer)
                {
                    currentDistanceFromPlayer = distance;
                }
            }

            // 2. Check if enemies are in this region.
            isTrackingPlayer = false;
            for (int i = 0; i < enemiesActivated.Count; i++)
            {
                // Listed creatures stay in the list after deactivating until they are removed, and
                // they still count toward the cap.
                if (enemiesActivated[i].gameObject.activeSelf)
                {
                    isTrackingPlayer = true;
                    break;
                }
            }
            
            // 3. Check limit and distance again.
            if (timesActivatedByPlayer >= maxEnemiesToActivate)
            {
                // Once the cap is hit, spawning waits until the nearest player is more than one
                // unit outside the range. With range 20, the counter resets only past 21, so a
                // player standing on the edge cannot re-trigger it.
                if (currentDistanceFromPlayer > distanceRange + 1)
                {
                    // This means the player moved far away and it can activate again.
                    timesActivatedByPlayer = 0;
                }

                return;
            }

            if (CoreManager.Instance.IsNewStoryRunning && _questRequiredToNotActivate != null)
            {
                // During the new story with a gating quest, spawns happen only while the quest is
                // not completed and its chosen task is Active.
                if (_questRequiredToNotActivate.data.state == GraphNodeState.Completed) return;
                if (_questRequiredToNotActivate.data.taskStackDataList[_questStackTaskId].state !=
                    GraphNodeState.Active) return;
            }

            // 4. Check if in distance and activate enemy.
            if (currentDistanceFromPlayer <= distanceRange && enemiesActivated.Count < maxEnemiesToActivate)
            {
                // The integer Random.Range excludes its upper bound, so every configured id can be
                // picked; enemiesToSpawn must not be empty.
                CreatureController cc = creaturesManager.ActivateCreature(myTransform.position,
                    enemiesToSpawn[Random.Range(0, enemiesToSpawn.Length)], this, _enemiesLevel);
                
                if (cc != null)
                    enemiesActivated.Add(cc);

                // This is counted even when no creature comes back, so failed activations still
                // use up the per-visit cap.
                timesActivatedByPlayer++;
            }
        }

        public void ResetCreatureFromRegion(int creatureUniqueId)
        {
            // Only the first entry with that unique id is removed, which frees a slot under the
            // list cap; an unknown id leaves the list unchanged.
            for (int i = 0; i < enemiesActivated.Count; i++)
            {
                if (enemiesActivated[i].GetCreatureUniqueId == creatureUniqueId)
                {
                    Debug.Log("Enemy was reset: " + creatureUniqueId);
                    enemiesActivated.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
