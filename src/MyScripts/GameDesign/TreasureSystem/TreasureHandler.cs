/*
 * Runs one dig spot. While active it shows a ground mark and a minimap icon, counts shovel hits,
 * raises the treasure prop through _buryHeights and marks the treasure out after
 * _numberOfHitsToGet hits. TreasurePlaceManager gives it an index through ResetDigPlace and turns
 * it on with DigPlaceToggle. FinishTreasureDigging hands it back by asking the manager to drop it
 * from the active list and then resetting. In multiplayer, a non-master client's own hit is sent
 * to the master instead of going through SyncTreasureOut, while the master applies hits and
 * broadcasts the count. The minimap parent is visible only in map mode.
 */
using MyScripts.Utilities;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Multiplayer;
using UnityEngine;

namespace MyScripts.GameDesign.TreasureSystem
{
    public class TreasureHandler : JokerBehaviour
    {        
        [Header("======== MULTIPLAYER")]
        [SerializeField][ReadOnly] private bool _isBusy;

        [Header("======== IN-GAME")]        
        [Tooltip("Is this active for the player to build?")]
        [SerializeField][ReadOnly] private bool _digPlaceActive;
        [Tooltip("Is this active for the player to build?")]
        [SerializeField] private int _numberOfHitsToGet = 3;
        [Tooltip("Number of hits to make the treasure to open.")]
        [SerializeField][ReadOnly] private int _hitsTakenToDig;
        [Tooltip("ID set by TreasurePlaceManager. Auto set.")]
        [SerializeField][ReadOnly] private int _arrayId;
        [Tooltip("Is treasure out and ready to interact?")]
        [SerializeField][ReadOnly] private bool _treasureIsOut;

        [Header("======== SETUP")]
        [SerializeField] private TreasurePlaceManager _treasurePlaceManager;
        [Tooltip("Makes the mark on the ground.")]
        [SerializeField] private GameObject _markProjector;  
        [Tooltip("Show icon on map, so players can find it.")]
        [SerializeField] private GameObject _miniMapIcon;
        [Tooltip("We will disable when player is not using world map.")]
        [SerializeField] private GameObject _miniMapParent;
        [Tooltip("The prefab prop as treasure, to active after player dig it.")]
        [SerializeField] private GameObject _propAsTreasure; 
        [Tooltip("Audio when player hit the obj.")]
        [SerializeField] private AudioSource _audioForHit;
        [Tooltip("Where the treasure obj will be on each shovel hit? To simulate going up :)")]
        [SerializeField] private float[] _buryHeights;

        public bool IsBusy => _isBusy;
        public bool IsDigPlaceActive => _digPlaceActive;
        public bool IsTreasureOut => _treasureIsOut;
        
        private Collider _myCollider;

        void OnEnable()
        {
            GameManager.OnGameStateChange += CheckGameState;
        }

        void OnDisable()
        {
            GameManager.OnGameStateChange -= CheckGameState;
        }

        void CheckGameState()
        {
            // Runs on every state change and once in Start, because the subscription only catches
            // changes made after OnEnable.
            _miniMapParent.SetActive(GameManager.Instance.GetGameState == GameState.MapMode);           
        }

        void Awake()
        {
            // Awake fetches the collider, which ResetDigPlace needs when the manager resets every
            // spot from its Start.
            _myCollider = GetComponent<Collider>();            
        }

        void Start()
        {
            CheckGameState();
        }

        public void ResetDigPlace(int myArrayId)
        {
            _arrayId = myArrayId;

            _myCollider.isTrigger = true;

            _hitsTakenToDig = 0;
            DigPlaceToggle(false);
            _propAsTreasure.SetActive(false);
            // The prop is hidden and parked at the last height in _buryHeights until the first hit
            // shows it.
            _propAsTreasure.transform.localPosition = new Vector3(0f, _buryHeights[_buryHeights.Length - 1], 0f);

            _treasureIsOut = false;
        }

        public void DigPlaceToggle(bool setActive)
        {
            _digPlaceActive = setActive;
            _markProjector.SetActive(setActive);

            // The collider is a trigger while the spot is inactive and solid while it is active,
            // always mirroring _digPlaceActive.
            _myCollider.isTrigger = !setActive;

            _miniMapIcon.SetActive(setActive);
        }

        /// <summary> Player dug here with shovel </summary>
        public void DigHit(bool castOnline)
        {
            // Hits on an inactive spot, or after the treasure is out, are ignored, so extra hits
            // change nothing.
            if (!_digPlaceActive)
            {
                return;
            }

            if (_treasureIsOut)
            {
                return;
            }

            Debug.Log("Treasure Handler HIT!");                        

            //add hit
            _hitsTakenToDig++;
            _audioForHit.Play();

            _markProjector.SetActive(false);

            // The stinger plays only on the first hit of each dig, because ResetDigPlace sets the
            // counter back to 0.
            if (_hitsTakenToDig == 1)
            {
                GameManager.Instance.Game_PlaySecretStinger();
            }

            VfxSystem.Instance.CallVFx((int)TypeOfVfx.Sand_04, transform.position, Quaternion.identity, false);

            //show treasure?
            _propAsTreasure.SetActive(true);

            // castOnline is false for hits that arrive from the network through Online_DigHit, so
            // the master applies those directly instead of sending them on.
            if (IsMultiplayer && castOnline && !IsMasterClient)
            {
                _treasurePlaceManager.GetMultiplayerMatch.Send_TreasureDigHit(_arrayId);
            }
            else
            {
                SyncTreasureOut(_hitsTakenToDig);
            }
        }

        public void SyncTreasureOut(int hitsTaken)
        {
            _hitsTakenToDig = hitsTaken;
            // With 3 heights and hitsTaken 3, index 2 is read. A fourth hit skips the move and
            // leaves the prop at its last height.
            if (_buryHeights.Length > hitsTaken - 1)
            {
                _propAsTreasure.transform.localPosition = new Vector3(0f, _buryHeights[hitsTaken - 1], 0f);
            }

            // Uses >=, so a count that overshoots the target still brings the treasure out.
            if (hitsTaken >= _numberOfHitsToGet)
            {
                TreasureOut();
            }

            // The master rebroadcasts every count it applies, both its own hits and those relayed
            // from clients.
            if (IsMultiplayer && IsMasterClient)
            {
                _treasurePlaceManager.GetMultiplayerMatch.Send_TreasureSyncHit(_arrayId, hitsTaken);
            }
        }

        void TreasureOut()
        {
            Debug.Log("Treasure IS OUT!");

            _treasureIsOut = true;            
            // Switching the spot off hides the mark and icon and blocks further DigHit calls. The
            // prop stays shown until FinishTreasureDigging.
            DigPlaceToggle(false);
        }

        /// <summary>
        /// The manager removes this index from its active list first, then the spot resets under
        /// the same index so it can be picked again.
        /// </summary>
        public void FinishTreasureDigging()
        {
            _propAsTreasure.SetActive(false);
            VfxSystem.Instance.CallVFx((int)TypeOfVfx.Sand_04, transform.position, Quaternion.identity, false);

            _treasurePlaceManager.DisableTreasurePlace(_arrayId);
            ResetDigPlace(_arrayId);
        }
    }
}
