/*
 * Owns all dig spots and decides which are active, keeping their indices in _listOfActivePlaces.
 * ActivateRandomTreasurePlace refuses once three spots are active, and a non-master client
 * forwards its request to the master. Otherwise it starts a coroutine that rolls random indices
 * until one is not already active, activates that spot and, in multiplayer, sends the index. Spots
 * report back through DisableTreasurePlace when their treasure is collected. The Online_ methods
 * route network messages to this manager or to a spot by index.
 */
using MyScripts.Utilities;
using System.Collections;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Multiplayer;
using UnityEngine;

namespace MyScripts.GameDesign.TreasureSystem
{
    public class TreasurePlaceManager : JokerBehaviour
    {
        [Header("======== IN-GAME")]
        [Tooltip("A list of all active places ID (array is _treasureSpotList)")]
        [SerializeField] private List<int> _listOfActivePlaces;
        [Header("======== SETUP")]
        [Tooltip("All spots in game. Must be manually set.")]
        [SerializeField] private TreasureHandler[] _treasureSpotList;
        [SerializeField] private ItemData _mapItemData;

        [Header("======== MULTIPLAYER")]
        [Tooltip("Script for multiplayer match")]
        [SerializeField] private MultiplayerMatch _multiplayerMatch;
        /// <summary>
        /// Set only on the client that forwarded a request. That client alone then deletes a map
        /// item when the spot arrives, or reports failure when the master refuses.
        /// </summary>
        private bool _waitingMasterAnswer;

        public MultiplayerMatch GetMultiplayerMatch => _multiplayerMatch;

        void Start()
        {
            ResetAllPlaces();
        }

        void ResetAllPlaces()
        {
            _listOfActivePlaces = new List<int>();

            for (int a = 0; a < _treasureSpotList.Length; a++)
            {
                // Each spot's id is its array position, and this same id is used in the active
                // list and in network messages.
                _treasureSpotList[a].ResetDigPlace(a);
            }
        }

        public bool ActivateRandomTreasurePlace()
        {
            Debug.Log("Trying to activate map treasure...");

            // A count above 2 means up to three spots may be active, so a fourth request is
            // refused. The master sends the refusal even for its own requests; clients filter it
            // with _waitingMasterAnswer.
            if (_listOfActivePlaces.Count > 2)
            {
                if (IsMultiplayer && IsMasterClient)
                {
                    _multiplayerMatch.Send_TreasureCouldNotActivate();
                }                

                Debug.Log("Too many treasure places active, cant open anymore.");
                return false;
            }

            // The client returns false here even though the master may succeed. The map item is
            // removed later, in ActivateSpotId.
            if (IsMultiplayer && !IsMasterClient)
            {
                _waitingMasterAnswer = true;
                _multiplayerMatch.Send_TreasureActivate();                
                return false;
            }

            GameManager.Instance.Game_PlaySecretStinger();
            Debug.Log("TREASURE: Searching for a Treasure place...");

            // Returns true before a spot is chosen; the search finishes over later physics steps.
            StartCoroutine(SearchTreasurePoint());       
            
            return true;
        }

        IEnumerator SearchTreasurePoint()
        {
            // The integer Random.Range excludes its maximum, so the roll lies in 0 to Length - 1.
            int treasureSpotArrayId = UnityEngine.Random.Range(0, _treasureSpotList.Length);
            bool foundPlace = true;
            
            for (int i = 0; i < _listOfActivePlaces.Count; i++)
            {
                if(_listOfActivePlaces[i] == treasureSpotArrayId)
                {
                    foundPlace = false;
                    break;
                }
                // Waits one fixed update for each active entry checked without a match, so the
                // search takes several physics steps when many spots are active.
                yield return new WaitForFixedUpdate();
            }


            yield return new WaitForFixedUpdate();
            if (!foundPlace)
            {
                Debug.Log("TREASURE: Found repeated (" + treasureSpotArrayId.ToString() + ") , trying again...");
                // Each retry is a fresh coroutine with a new roll. With 4 spots and 3 active, each
                // roll has a 1 in 4 chance to succeed.
                StartCoroutine(SearchTreasurePoint());
            }
            else
            {
                Debug.Log("TREASURE: Found place ID " + treasureSpotArrayId.ToString());                
                
                ActivateSpotId(treasureSpotArrayId);
                if (IsMultiplayer)
                {
                    _multiplayerMatch.Send_TreasureSpotId(treasureSpotArrayId);
                }
            }
            
        }

        /// <summary>
        /// A repeated id is not added to the list twice, but the spot is toggled on again. The
        /// waiting client consumes one map item only once the master's chosen spot arrives.
        /// </summary>
        public void ActivateSpotId(int spotId)
        {
            if (IsMultiplayer && !IsMasterClient && _waitingMasterAnswer)
            {
                _waitingMasterAnswer = false;
                GameManager.Instance.InventoryTryDeleteItem(_mapItemData.GetItemDataId, 1, false);
            }

            if (!_listOfActivePlaces.Contains(spotId))
            {
                _listOfActivePlaces.Add(spotId);
            }
            
            _treasureSpotList[spotId].DigPlaceToggle(true);
        }

        public void DisableTreasurePlace(int arrayId)
        {
            // Removes the first match only; the Contains check in ActivateSpotId keeps duplicates
            // out.
            for (int a = 0; a < _listOfActivePlaces.Count; a++)
            {
                if (_listOfActivePlaces[a] == arrayId)
                {
                    _listOfActivePlaces.RemoveAt(a);
                    return;
                }
            }
        }

        #region ONLINE STUFF

        /// <summary>
        /// NON MASTER CLIENT CALL
        /// </summary>
        public void Online_RequestToActivateMap()
        {
            // On the master this runs the same cap and search as a local request, and a refusal
            // sends the could-not-activate message.
            ActivateRandomTreasurePlace();
        }

        public void Online_MasterCouldNotActivateMap()
        {
            // A refusal this client did not ask for is ignored.
            if (!_waitingMasterAnswer)
            {
                return;
            }

            _waitingMasterAnswer = false;
            GameManager.Instance.Treasure_CouldNotActivateMap();
        }

        public void Online_DigHit(int treasureArrayId)
        {
            // Passing false makes the master apply the hit through SyncTreasureOut instead of
            // sending it on again.
            _treasureSpotList[treasureArrayId].DigHit(false);
        }

        public void Online_SyncHit(int treasureArrayId, int hitsTaken)
        {
            // Applies the synced count, which sets the prop height and can bring the treasure out
            // on this machine.
            _treasureSpotList[treasureArrayId].SyncTreasureOut(hitsTaken);
        }

        #endregion
    }
}
