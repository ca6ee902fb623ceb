/*
 * Adapts the shared global map to the player's saved starting island id, read from PlayerManager's
 * saved world data. Awake keeps one static instance. Start then moves the original starting-point
 * transforms onto the chosen island's points and, for any id other than 0, moves the treasure
 * objects. CheckTerrains, CheckWorldMap and PrepareGameObjectsForNewMap are public entry points
 * for other code. Each one rereads the island id and uses it directly as an array index, so every
 * per-island array needs an entry for each id in use.
 */
using Cinemachine;
using MyScripts.GameCore;
using MyScripts.GameDesign.Combat;
using MyScripts.GameDesign.GameCamera;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Island;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.StartingMaps
{
    public class StartingMapsManager : JokerBehaviour
    {
        /// <summary>
        /// Set by the first instance whose Awake runs; any later copy destroys its own GameObject
        /// and leaves this value unchanged.
        /// </summary>
        public static StartingMapsManager Instance { get; private set; }

        [Header("======== SETUP - GLOBAL MAP")]
        [Tooltip("It will replace the normal starting points. Get from the GameManager.")]
        [SerializeField] private Transform[] _originalStartingPoints;
        [Tooltip("It will replace the normal starting points.")]
        [SerializeField] private Transform[] _startingPointIsland1;
        [Tooltip("It will replace the normal starting points.")]
        [SerializeField] private Transform[] _startingPointIsland2;
        [Tooltip("All gameObjects in global map that needs activating for a new starting map.")]
        [SerializeField] private GameObject[] _gameObjectsToActivate;
        [Tooltip("All gameObjects in global map that needs deactivating for a new starting map.")]
        [SerializeField] private GameObject[] _gameObjectsToDeactivate;
        [Tooltip("World maps to help handle in GameManager.")]
        [SerializeField] private GameObject[] _allPlayerWorldMapsOn;
        [Tooltip("Terrains to help handle in GameManager.")]
        [SerializeField] private GameObject[] _allPlayerTerrains;
        [Tooltip("Names of the sub-scenes for player islands.")]
        [SerializeField] private string[] _allPlayerScenesNames;
        [Tooltip("Background material maps for different player island.")]
        [SerializeField] private Material[] _worldBgMapMaterials;
        [Tooltip("To be used with the materials above.")]
        [SerializeField] private MeshRenderer _worldMapMesh;
        [Header("======== TREASURES")]
        [SerializeField] private GameObject[] _treasurePointsToMove;
        [SerializeField] private Vector3[] _treasureNewDestinations;

        /// <summary>
        /// Returns the serialized array itself, so a caller that writes into it changes this
        /// manager's data.
        /// </summary>
        public string[] GetAllPlayerScenesNames => _allPlayerScenesNames;
        
        private void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
        }

        private void Start()
        {
            UpdateStartingPoints();
        }

        private void UpdateStartingPoints()
        {
            int playerIslandId = PlayerManager.Instance.GetSavedDataWorld.GetStartingIslandId;
            
            // For id 0, point i takes the position of island-1 point i; for any other id, it takes
            // island-2 point i. Both replacement arrays must be at least as long as
            // _originalStartingPoints, or indexing throws. The transforms are moved in place, so
            // anything holding them sees the new positions.
            for (int i = 0; i < _originalStartingPoints.Length; i++)
            {
                _originalStartingPoints[i].position = playerIslandId == 0 ? _startingPointIsland1[i].position : _startingPointIsland2[i].position;
            }

            // Set treasures new position 
            if (playerIslandId == 0) return;
            // Treasures keep their scene positions on island id 0. Otherwise, treasure i moves to
            // destination i, so both arrays must have equal length; on a mismatch an error is
            // logged and no treasure moves.
            if (_treasurePointsToMove.Length != _treasureNewDestinations.Length)
            {
                Debug.LogError("StartingMapsManager: Wrong quantity of treasure points to check");
                return;
            }

            for (int i = 0; i < _treasurePointsToMove.Length; i++)
            {
                _treasurePointsToMove[i].transform.position = _treasureNewDestinations[i];
            }
        }

        /// <summary>
        /// All terrains are switched off first, so at most one stays active. Passing false leaves
        /// every terrain off; passing true activates only the terrain at the saved island index.
        /// </summary>
        public void CheckTerrains(bool loadPlayerIsland)
        {
            for (int i = 0; i < _allPlayerTerrains.Length; i++)
            {
                _allPlayerTerrains[i].SetActive(false);
            }

            if (loadPlayerIsland) 
            {
                var playerIslandId = PlayerManager.Instance.GetSavedDataWorld.GetStartingIslandId;
                _allPlayerTerrains[playerIslandId].SetActive(true);
            }
        }

        /// <summary>
        /// Follows the same off-then-one-on pattern as CheckTerrains, here for the world map
        /// objects; false leaves them all hidden.
        /// </summary>
        public void CheckWorldMap(bool loadMap)
        {
            for (int i = 0; i < _allPlayerWorldMapsOn.Length; i++)
            {
                _allPlayerWorldMapsOn[i].SetActive(false);
            }

            var playerIslandId = PlayerManager.Instance.GetSavedDataWorld.GetStartingIslandId;
            if (loadMap)
            {
                _allPlayerWorldMapsOn[playerIslandId].SetActive(true);
            }
        }

        /// <summary>
        /// Toggles objects for the saved island and sets the map background material.
        /// </summary>
        public void PrepareGameObjectsForNewMap()
        {
            var playerIslandId = PlayerManager.Instance.GetSavedDataWorld.GetStartingIslandId;
            Debug.Log($"Checking starting island -{playerIslandId}");
            for (int i = 0; i < _gameObjectsToActivate.Length; i++)
            {
                // Every object in the activate list is switched on only for id 1 and switched off
                // for any other id.
                _gameObjectsToActivate[i].SetActive(playerIslandId == 1);
            }

            // The deactivate list is touched only for id 1; for other ids those objects keep
            // whatever state the scene gives them.
            if (playerIslandId == 1)
            {
                for (int i = 0; i < _gameObjectsToDeactivate.Length; i++)
                {
                    _gameObjectsToDeactivate[i].SetActive(false);
                }
            }

            // The island id picks the background material, so id 1 uses _worldBgMapMaterials[1];
            // there must be one material per island id.
            _worldMapMesh.material = _worldBgMapMaterials[playerIslandId];
        }
    }
}
