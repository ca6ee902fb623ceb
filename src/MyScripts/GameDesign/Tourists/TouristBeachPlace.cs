/*
 * Tracks whether one beach spot is free, held by a tourist index or taken by the player, and swaps
 * its in-use and idle graphics. Start calls ResetPlace, so each spot begins empty with idle
 * graphics. Callers claim it through TryToAddTouristIn or TryToAddPlayerIn, and both refuse while
 * either occupant is present. RemoveOrDestroyChair only raises OnChairDestroyed with the stored
 * tourist index and does not clear the occupant itself.
 */
using MyScripts.Utilities;
using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.Tourists
{
    public class TouristBeachPlace : JokerBehaviour
    {
        [Header("======== DATA")]
        [Tooltip("What is the tourist array ID in TouristManager that is using this place?")]
        [SerializeField] [ReadOnly] private int _touristArrayId = -1;
        [Tooltip("Is there a player sitting?")]
        [SerializeField] [ReadOnly] private bool _playerSitting;

        [Header("======== GRAPHICS")]
        [Tooltip("Is this prop / beach place an Umbrella?")]
        [SerializeField] private bool isUmbrella;
        [Tooltip("Is this prop / beach place a beach chair?")]
        [SerializeField] private bool isBeachChair;
        [Tooltip("Is this prop / beach place a normal chair?")]
        [SerializeField] private bool isNormalChair;
        [Tooltip("Graphics of this beach place when there is a tourist using.")]
        [SerializeField] private GameObject graphicsInUse;
        [Tooltip("Graphics of this beach place when there is NO tourist using.")]
        [SerializeField] private GameObject graphicsNotInUse;
        [Tooltip("Position where the tourist graphics needs to stay")]
        [SerializeField] private Transform positionForGraphics;
        [Tooltip("Position where the player needs to stay")]
        [SerializeField] private Transform _positionForPlayer;
        
        public bool IsUmbrella => isUmbrella;
        public bool IsBeachChair => isBeachChair;
        public bool IsNormalChair => isNormalChair;
        public Transform GetPositionForGraphics => positionForGraphics;
        public Transform GetPositionForPlayer => _positionForPlayer;

        /// <summary>
        /// Receives the stored tourist index, which is -1 when no tourist holds the spot, for
        /// example when it is empty or only the player sits there.
        /// </summary>
        public Action<int> OnChairDestroyed;
        // Start is called before the first frame update
        void Start()
        {
            ResetPlace();
        }

        #region BEHAVIOUR

        public void ResetPlace()
        {
            _touristArrayId = -1;
            _playerSitting = false;
            GraphicsToggle(false);
        }

        /// <summary>
        /// Exactly one of the two graphics objects is active afterwards. Normal chairs return
        /// before the swap, so they need neither object assigned.
        /// </summary>
        public void GraphicsToggle(bool showGraphics)
        {
            if (isNormalChair)
            {
                return;
            }
            graphicsInUse.SetActive(showGraphics);
            graphicsNotInUse.SetActive(!showGraphics);
        }

        /// <summary>
        /// Succeeds only on a fully empty spot. After TryToAddTouristIn(4), a call with 7 returns
        /// false and 4 stays stored. Graphics are not changed here, so the caller must call
        /// GraphicsToggle.
        /// </summary>
        public bool TryToAddTouristIn(int tId)
        {
            if (_touristArrayId != -1 || _playerSitting)
            {
                return false;
            }

            _touristArrayId = tId; //add tourist in                    

            return true;
        }

        /// <summary>
        /// Uses the same emptiness test, so a spot holding tourist 0 refuses the player. Only
        /// ResetPlace clears _playerSitting again.
        /// </summary>
        public bool TryToAddPlayerIn()
        {
            if (_touristArrayId != -1 || _playerSitting)
            {
                return false;
            }

            _playerSitting = true; //player in                    

            return true;
        }


        public void RemoveOrDestroyChair()
        {
            
            // The index is not reset here, so listeners still see the current occupant.
            OnChairDestroyed?.Invoke(_touristArrayId);
        }
        #endregion
    
    }
}
