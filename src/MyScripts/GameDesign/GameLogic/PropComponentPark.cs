/*
 * Runs a park attraction: on a repeating timer the master client reserves idle tourists as guests,
 * adds wear for each guest, and once every guest slot holds a tourist who is waiting, starts a
 * ride that sells a ticket, plays lights, animation and audio, and after _rideTimer removes
 * everyone. The ticket booth variant accepts only tourists without a ticket and gives them one;
 * other attractions accept only ticket holders. Open state, colour and attraction flags live in
 * the InteractionHandler's owned save data. GameManager events carry changes from other players;
 * each handler filters by owned id and reapplies the change with castOnline false so it is not
 * broadcast again.
 */
using System.Collections;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.Park;
using MyScripts.GameDesign.Tourists;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    public class PropComponentPark : JokerBehaviour
    {
        #region Attributes
        
        [Header("======== SETUP")]
        [SerializeField] private ParkAttractionId _parkAttractionId;
        [SerializeField] private Transform _touristDestination;
        /// <summary>
        /// CallTourists stops reserving at this count, and CheckIfItCanStartRide waits until it is
        /// reached.
        /// </summary>
        [SerializeField] private int _maxGuests = 1;
        [Tooltip("How long tourists will enjoy the ride (in seconds)?")]
        [SerializeField] private float _rideTimer = 5f;
        [Tooltip("If attraction is in maintenance, tourists cannot ride. Goes from 0 to 100.")]
        [SerializeField, ReadOnly] private float _maintenanceLevel;
        [Tooltip("How fast this attraction can break? Every time a tourist rides on, it will increase this much.")]
        [SerializeField] private float _brokeSpeed = 1f;
        [Tooltip("Just a counter to wait to call another tourist again, so if the player is near, he/she can manage.")]
        [SerializeField] private float _counterToWaitToCallAgain = 3f;
        /// <summary>
        /// Holds tourists reserved for this ride, including those still walking to it; index order
        /// drives the tourist graphic slots.
        /// </summary>
        [SerializeField, ReadOnly] private List<TouristController> _guestsInside;
        [SerializeField, ReadOnly] private float _currentCounter;
        [SerializeField, ReadOnly] private bool _rideStarted;

        public Transform GetTouristDestination => _touristDestination;
        public float GetMaintenanceLevel => _maintenanceLevel;
        public bool IsBroken => _maintenanceLevel >= 100f;

        [Header("======== RIDE VFX")]
        [Tooltip("All VFX as gameObjects that needs to be on when the ride starts only.")]
        [SerializeField] private GameObject[] _objsWhenStarted;
        [SerializeField] private GameObject[] _attractionOpenObjs;
        [SerializeField] private GameObject[] _attractionClosedObjs;
        [Tooltip("Change lights HUE color.")]
        [SerializeField] private GameObject[] _lightsToHue;
        [SerializeField] private Animator _rideAnimation;
        private readonly int Anim_RideStarted = Animator.StringToHash("RideStarted");
        
        [Header("======== GRAPHICS GENERAL")]
        [Tooltip("Value is between 0 - 1f, and it needs to be set in shader HUE.")]
        [SerializeField] private float[] _colorsAvailable;
        [SerializeField] private Color[] _colorsAvailableForUi;
        [Tooltip("Graphics where it needs to change colors.")]
        [SerializeField] private GameObject[] _graphicsToChange;
        [Tooltip("Graphics to show when attraction is closed.")]
        [SerializeField] private GameObject _graphicsWhenClosed;
        [Tooltip("Tourists to show inside the ride (order should be the same as _guestsInside")]
        [SerializeField] private GameObject[] _touristNormalAsGraphics;
        [SerializeField] private GameObject[] _touristWinterAsGraphics;
        
        [Header("======== DETAILS UI")]
        [SerializeField] private GameObject _uiInfoCanvas;
        [SerializeField] private TextMeshProUGUI _uiCoinsCost;
        [SerializeField] private GameObject _uiBroken;
        [SerializeField] private GameObject _uiDecoBonusWindow;
        [SerializeField] private TextMeshProUGUI _uiDecoBonusText;
        [SerializeField, ReadOnly] private float _decorationBonus;
        
        [Header("======== CUSTOM AUDIO ONLY")] 
        [SerializeField] private float _timerToPlay = 8f;
        [Tooltip("It will only stop if the ride ends.")]
        [SerializeField] private bool _loopAudio;
        [SerializeField] private AudioSource _audioCustom;
        private float _timerCurrentCustomAudio;

        private InteractionHandler propScript;
        private MeshRenderer[] meshRenderers;
        /// <summary>
        /// Filled in Start from _lightsToHue; the flashing coroutine and the open or closed
        /// emission both use these.
        /// </summary>
        private MeshRenderer[] _renderersForLights;

        private static readonly int ShaderHue = Shader.PropertyToID("_HUE");
        private static readonly int ShaderEmissionOn = Shader.PropertyToID("_EmissionOn");
        
        public Color[] GetColorsAvailableForUi => _colorsAvailableForUi;
        public InteractionHandler GetPropScript => propScript;
        public bool IsAttractionOpen => propScript.GetOwnedSaveData.IsAttractionOpen;
        public float GetDecorationBonus => _decorationBonus;
        public bool IsParkShop => _parkAttractionId == ParkAttractionId.TicketBooth;

        #endregion

        #region UnityFunctions
        
        private void OnEnable()
        {
            GameManager.OnPropIsBusy += OnPropCheck;
            GameManager.OnParkAttractionOpen += OnParkAttractionOpenToggle;
            GameManager.OnParkAttractionUpdateColor += OnParkAttractionUpdateColor;
            GameManager.OnParkAttractionReceiveCoins += OnParkAttractionReceiveCoins;
            GameManager.OnParkAttractionRideStarted += OnParkAttractionStartedRide;
            GameManager.OnParkAttractionMaintenance += OnParkAttractionMaintenance;
        }

        private void OnDestroy()
        {
            GameManager.OnPropIsBusy -= OnPropCheck;
            GameManager.OnParkAttractionOpen -= OnParkAttractionOpenToggle;
            GameManager.OnParkAttractionUpdateColor -= OnParkAttractionUpdateColor;
            GameManager.OnParkAttractionReceiveCoins -= OnParkAttractionReceiveCoins;
            GameManager.OnParkAttractionRideStarted -= OnParkAttractionStartedRide;
            GameManager.OnParkAttractionMaintenance -= OnParkAttractionMaintenance;
        }

        /// <summary>
        /// Fills the renderer caches that UpdateGeneralGraphics, GraphicsCheckIfOpen and
        /// ProcessLightVfx read, so those calls need Start to have run; each listed object needs a
        /// MeshRenderer.
        /// </summary>
        private void Start()
        {
            propScript = GetComponent<InteractionHandler>();
            meshRenderers = new MeshRenderer[_graphicsToChange.Length];
            _renderersForLights = new MeshRenderer[_lightsToHue.Length];
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i] = _graphicsToChange[i].GetComponent<MeshRenderer>();
            }
            for (int i = 0; i < _renderersForLights.Length; i++)
            {
                _renderersForLights[i] = _lightsToHue[i].GetComponent<MeshRenderer>();
            }

            // Marks the save data as a park attraction with its guest limit, and as a shop for the
            // ticket booth.
            propScript.GetOwnedSaveData.SetIsParkAttraction();
            propScript.GetOwnedSaveData.SetMaxGuestsForAttraction(_maxGuests);
            _currentCounter = _counterToWaitToCallAgain;
            if (IsParkShop)
                propScript.GetOwnedSaveData.SetIsParkShop();
            UpdateGeneralGraphics();
            GraphicsWhenStarted(false);
            // First call after 1 second, then repeating; the int overload of Random.Range returns
            // 2 or 3, and the rate is fixed for this object's lifetime.
            InvokeRepeating("CallTourists", 1f, Random.Range(2, 4));
            _uiDecoBonusText.text = "";
            // Closing unwanted graphics
            for (int i = 0; i < _touristNormalAsGraphics.Length; i++)
            {
                _touristNormalAsGraphics[i].SetActive(false);
            }
            for (int i = 0; i < _touristWinterAsGraphics.Length; i++)
            {
                _touristWinterAsGraphics[i].SetActive(false);
            }
        }

        #endregion

        #region Events

        private void OnPropCheck(int propOwnedId, bool isOpen)
        {
            if(propScript.GetOwnedSaveData.GetOwnedId != propOwnedId)
                return;
            propScript.SetLocalPlayerUsing(isOpen);
        }

        /// <summary>
        /// Controls attraction visible graphics.
        /// </summary>
        private void OnParkAttractionOpenToggle(int propOwnedId, bool toggle)
        {
            if(propScript.GetOwnedSaveData.GetOwnedId != propOwnedId)
                return;
            // Passes false so the change is not broadcast again; on a non-master client closing
            // hides graphics but leaves guest removal to the master.
            PartAttractionOpenToggle(toggle, false);
        }

        private void OnParkAttractionUpdateColor(int propOwnedId, int colorNumber)
        {
            if(propScript.GetOwnedSaveData.GetOwnedId != propOwnedId)
                return;
            // Stores the colour first, because UpdateGeneralGraphics reads it back from the save
            // data.
            propScript.GetOwnedSaveData.SetAttractionColorId(colorNumber);
            UpdateGeneralGraphics();
        }
        
        private void OnParkAttractionReceiveCoins(int propId, int coinsGained)
        {
            if(propScript.GetOwnedSaveData.GetOwnedId != propId)
                return;
            ReceiveCoins(coinsGained, false);
        }
        
        private void OnParkAttractionStartedRide(int propOwnedId)
        {
            if(propScript.GetOwnedSaveData.GetOwnedId != propOwnedId)
                return;
            StartRideAttraction(false);
        }
        
        private void OnParkAttractionMaintenance(int propOwnedId, bool isBroken)
        {
            if(propScript.GetOwnedSaveData.GetOwnedId != propOwnedId)
                return;
            // The received state is applied with castOnline false, so it is not sent back out.
            if(isBroken)
                SetAttractionBroken(false);
            else
                SetAttractionFixed(false);
        }

        #endregion

        #region Graphics

        /// <summary>
        /// Update general graphics (can be color, or any method already on GraphicsReset).
        /// </summary>
        public void UpdateGeneralGraphics()
        {
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // Reading .material gives each renderer its own material instance, so this hue
                // change does not touch other objects sharing the material.
                meshRenderers[i].material.SetFloat(ShaderHue, _colorsAvailable[propScript.GetOwnedSaveData.GetAttractionColorId]);
            }
            // Reapplies the saved open state without broadcasting; if it is closed, the master
            // also removes any guests.
            PartAttractionOpenToggle(propScript.GetOwnedSaveData.IsAttractionOpen, false);
        }
        
        /// <summary>
        /// Will turn visible or not the specific ones depending on what we have inside.
        /// </summary>
        private void UpdateTouristGraphics()
        {
            for (int i = 0; i < _touristNormalAsGraphics.Length; i++)
            {
                _touristNormalAsGraphics[i].SetActive(false);
            }
            for (int i = 0; i < _touristWinterAsGraphics.Length; i++)
            {
                _touristWinterAsGraphics[i].SetActive(false);
            }

            // Every slot is hidden first, so when the ride is not running nothing is shown.
            if (!_rideStarted) return;
            if (GameManager.Instance.GetIfItIsWinter)
            {
                for (int i = 0; i < _touristWinterAsGraphics.Length; i++)
                {
                    // With 2 guests and 4 winter slots, slots 0 and 1 are shown and 2 and 3 stay
                    // hidden.
                    _touristWinterAsGraphics[i].SetActive(_guestsInside.Count > i);
                }
                return;
            }
            
            for (int i = 0; i < _touristNormalAsGraphics.Length; i++)
            {
                _touristNormalAsGraphics[i].SetActive(_guestsInside.Count > i);
            }
        }

        #endregion

        #region Tourists
        
        /// <summary>
        /// Searches tourists around and call them up.
        /// </summary>
        private void CallTourists()
        {
            // Only the master reserves tourists; clients learn about rides through events.
            if(IsMultiplayer && !IsMasterClient)
                return;
            // Just to wait before calling new tourists. Avoid constant battle among them.
            if (_currentCounter > 0)
            {
                _currentCounter--;
                return;
            }

            // No tourist is called while the attraction is closed, until the park has a ticket
            // booth, once it is full, or while it is broken.
            if (!propScript.GetOwnedSaveData.IsAttractionOpen)
                return;
            
            // Create a shop where they can get a ticket.
            if(!GameManager.Instance.CheckIfParkHasTicketBooth)
                return;
            
            if(_guestsInside.Count >= _maxGuests)
                return;
            if(IsBroken)
                return;

            int touristsTotal = GameManager.Instance.GetAllTourists.Length;
            for (int i = 0; i < touristsTotal; i++)
            {
                // Rechecked in the loop because each reservation can fill the last slot.
                if(_guestsInside.Count >= _maxGuests)
                    break;
                TouristController tourist = GameManager.Instance.GetAllTourists[i];
                // Skips inactive tourists, those already heading somewhere or busy, those with a
                // shop or park target, and those still on their park wait timer.
                if(!tourist.gameObject.activeSelf)
                    continue;
                if(tourist.GetTouristAction == TouristAction.GoingToStore)
                    continue;
                if(tourist.GetTouristAction == TouristAction.GoingToDecoration)
                    continue;
                if(tourist.GetTouristAction == TouristAction.GoingHome)
                    continue;
                if(tourist.GetTouristAction == TouristAction.InspectingItem)
                    continue;
                if(tourist.GetTouristAction == TouristAction.WaitingForSeller)
                    continue;
                // he is already on some Attraction
                if(tourist.GetTouristAction == TouristAction.GoingToParkAttraction)
                    continue;
                if(tourist.GetTouristAction == TouristAction.WaitingAttractionToStart)
                    continue;
                if(tourist.GetTouristAction == TouristAction.InAttraction)
                    continue;
                if(tourist.GetPropShopTarget != null)
                    continue;
                if(tourist.GetPropParkTarget != null)
                    continue;
                if(tourist.GetTimerToWaitForPark > 0)
                    continue;
                
                // All good to go.
                if (!tourist.HasParkTicket)
                {
                    // A ticketless tourist may only be reserved by the ticket booth, which gives
                    // the ticket and sets the booth as the first destination.
                    if (_parkAttractionId != ParkAttractionId.TicketBooth)
                        continue;
                    tourist.ParkTicketToggle(true);
                    tourist.SetFirstDestinationPoint(GetTouristDestination.position, propScript.GetOwnedIdByPlayer);
                }
                else
                {
                    // Ticket holders go only to rides, never back to the booth.
                    if(_parkAttractionId == ParkAttractionId.TicketBooth)
                        continue;
                }

                // The tourist is reserved now, before arriving, so the guest count already
                // includes tourists still walking.
                tourist.ParkSetDirection(this);
                _guestsInside.Add(tourist);
                if (!IsParkShop)
                    _maintenanceLevel += _brokeSpeed;
                
                // Set Broken
                if (_maintenanceLevel >= 100)
                {
                    SetAttractionBroken(true);
                    break;
                }
            }
        }
        
        #endregion

        #region Maintenance
        
        private void SetAttractionBroken(bool castOnline)
        {
            // Clamps to 100 even when the level passed it, so IsBroken stays true until a fix.
            _maintenanceLevel = 100f;
            UiBrokenImgToggle(true);
            if (IsMultiplayer & castOnline)
            {
                GameManager.Instance.Online_ParkAttractionMaintenance(propScript.GetOwnedIdOrSceneryId, true);
            }
        }
        
        public void SetAttractionFixed(bool castOnline = true)
        {
            _maintenanceLevel = 0f;
            UiBrokenImgToggle(false);
            if (IsMultiplayer & castOnline)
            {
                GameManager.Instance.Online_ParkAttractionMaintenance(propScript.GetOwnedIdOrSceneryId, false);
            }
        }

        #endregion

        /// <summary>
        /// Remove tourist only as guest. He can still be riding this attraction.
        /// </summary>
        public void ResetTouristAsGuest(int tId)
        {
            for (int i = 0; i < _guestsInside.Count; i++)
            {
                if(_guestsInside[i].GetTouristId != tId)
                    continue;
                _guestsInside.RemoveAt(i);
                break;
            }
            _currentCounter = _counterToWaitToCallAgain;
            UpdateTouristGraphics();
        }

        public void ReceiveCoins(int coinsGained, bool castOnline)
        {
            // Coins are added to the save data's amount to collect; the network call only happens
            // when castOnline is true in multiplayer.
            propScript.GetOwnedSaveData.AttractionAddCoinsToCollect(coinsGained);
            if (IsMultiplayer & castOnline)
            {
                GameManager.Instance.Online_ParkAttractionChangeCoins(propScript.GetOwnedIdOrSceneryId, coinsGained);
            }
        }
        
        /// <summary>
        /// Saves the state, swaps graphics and broadcasts when asked; then, on the master or
        /// offline, closing cancels every guest while opening changes nothing else.
        /// </summary>
        public void PartAttractionOpenToggle(bool setValue, bool castOnline = true)
        {
            propScript.GetOwnedSaveData.SetAttractionIsOpen(setValue);
            _graphicsWhenClosed.SetActive(!setValue);
            if (IsMultiplayer & castOnline)
            {
                GameManager.Instance.Online_ParkAttractionOpenToggle(propScript.GetOwnedIdOrSceneryId, setValue);
            }
            UpdateTouristGraphics();
            
            GraphicsCheckIfOpen(setValue);
            
            // Just server will do the travel.
            if(IsMultiplayer && !IsMasterClient)
                return;

            // Open attraction.
            if(setValue)
                return;
            
            // Close attraction (and remove guests inside - server only).
            RemoveTourists();
        }
        
        private void RemoveTourists()
        {
            // Tells each guest to cancel, then empties the list in one step.
            int total = _guestsInside.Count;
            for (int i = 0; i < total; i++)
            {
                _guestsInside[i].ParkCancelRide(true);
            }
            _guestsInside.Clear();
        }

        /// <summary>
        /// Starts only when every slot is filled and every guest is waiting; with _maxGuests 2 and
        /// one guest still walking it returns, and once both wait the ride starts with
        /// broadcasting.
        /// </summary>
        public void CheckIfItCanStartRide()
        {
            int total = _guestsInside.Count;
            if(total < _maxGuests)
                return;
            // They are not waiting?
            for (int i = 0; i < total; i++)
            {
                if(_guestsInside[i].GetTouristAction != TouristAction.WaitingAttractionToStart)
                    return;
            }
            StartRideAttraction(true);
        }
        
        /// <summary>
        /// castOnline is true on the local master path and false when the start comes from a
        /// network event.
        /// </summary>
        private void StartRideAttraction(bool castOnline)
        {
            int total = _guestsInside.Count;
            for (int i = 0; i < total; i++)
            {
                _guestsInside[i].ParkSetRideStarted(castOnline, IsParkShop);
            }
            _rideStarted = true;
            UpdateTouristGraphics();

            GraphicsWhenStarted(true);
            StartCoroutine("ProcessLightVfx");
            if(_audioCustom != null)
                StartCoroutine("ProcessAudioSpecial");
            
            // Block ride if it's online and is not server.
            if(IsMultiplayer && !castOnline)
            {
                EndAttractionRide();
                return;
            }
            
            // If is multiplayer, we need to sell the ticket for the player. Just the master client.
            int coinsFinal = (int) Mathf.Round(_decorationBonus) + ParkManager.Instance.GetAttractionBaseCost(_parkAttractionId);
            GameManager.Instance.ParkSellTicket(propScript, coinsFinal);
            
            // Cast online if is correct.
            GameManager.Instance.Online_ParkAttractionStartRide(propScript.GetOwnedIdByPlayer);
            // End attraction ride.
            EndAttractionRide();
        }

        /// <summary>
        /// Runs _rideTimer * 8 steps of about 0.1 seconds, so about 0.8 of the ride time; 5 seconds
        /// gives 40 steps, about 4 seconds.
        /// </summary>
        private IEnumerator ProcessLightVfx()
        {
            // If there is nothing, then just quit.
            if(_renderersForLights.Length == 0)
                yield break;
            
            float timeFlashing = _rideTimer * 8;
            float flashChange = 0f;
            while (timeFlashing > 0)
            {
                if(!_rideStarted)
                    break;
                for (int i = 0; i < _renderersForLights.Length; i++)
                {
                    _renderersForLights[i].material.SetFloat(ShaderHue, flashChange);
                }

                // The hue climbs in 0.1 steps and wraps to 0 once it passes 1, cycling the light
                // colours.
                flashChange += .1f;
                if (flashChange > 1f)
                    flashChange = 0f;

                yield return new WaitForSeconds(0.1f);
                timeFlashing--;
                if(!_rideStarted)
                    break;
            }
        }

        /// <summary>
        /// Counts down by fixed time steps and plays once _timerToPlay seconds have passed; with
        /// looping it replays every _timerToPlay until the ride ends, without looping it plays once
        /// and exits.
        /// </summary>
        private IEnumerator ProcessAudioSpecial()
        {
            _timerCurrentCustomAudio = _timerToPlay;
            while (_timerCurrentCustomAudio > 0)
            {
                if(!_rideStarted)
                    break;
                yield return new WaitForFixedUpdate();
                _timerCurrentCustomAudio -= Time.fixedDeltaTime;
                if (_timerCurrentCustomAudio <= 0)
                {
                    _audioCustom.Play();
                    if (_loopAudio)
                    {
                        _timerCurrentCustomAudio = _timerToPlay;
                    }
                }
            }
        }

        private void EndAttractionRide()
        {
            // Schedules FinishRide by name after _rideTimer seconds, so renaming FinishRide breaks
            // this call.
            Invoke("FinishRide", _rideTimer);
        }

        /// <summary>
        /// Kick tourists if there are any.
        /// </summary>
        private void FinishRide()
        {
            // Clears the started flag first, which also stops the light and audio coroutines at
            // their next check.
            _rideStarted = false;
            GraphicsWhenStarted(false);
            RemoveTourists();
            UpdateTouristGraphics();
        }

        private void GraphicsCheckIfOpen(bool toggle)
        {
            for (int i = 0; i < _attractionOpenObjs.Length; i++)
            {
                _attractionOpenObjs[i].SetActive(toggle);
            }
            for (int i = 0; i < _attractionClosedObjs.Length; i++)
            {
                _attractionClosedObjs[i].SetActive(!toggle);
            }

            // Should have light off if its closed.
            for (int i = 0; i < _renderersForLights.Length; i++)
            {
                // Emission is switched off while closed and on while open.
                _renderersForLights[i].material.SetInt(ShaderEmissionOn, toggle ? 1 : 0);
            }
        }
        
        private void GraphicsWhenStarted(bool toggle)
        {
            for (int i = 0; i < _objsWhenStarted.Length; i++)
            {
                _objsWhenStarted[i].SetActive(toggle);
            }

            if (_rideAnimation != null)
            {
                _rideAnimation.SetBool(Anim_RideStarted, toggle);
            }
        }

        #region ExtraStuff
        
        /// <summary>
        /// Set the bonus it has for users and update text.
        /// </summary>
        public void UpdateDecorationAndCost(float bonus)
        {
            _decorationBonus = bonus;
            _uiDecoBonusText.text = $"{Language_GetTextById("decorationBonus")}: {_decorationBonus.ToString()}%";
            _uiCoinsCost.text = $"${ParkManager.Instance.GetAttractionCosts[(int)_parkAttractionId].ToString()}";
        }
        
        private void UiBrokenImgToggle(bool toggle)
        {
            _uiBroken.SetActive(toggle);
        }

        /// <summary>
        /// Shows the info canvas for a few seconds.
        /// </summary>
        public void UiShowInfo()
        {
            // Cancelling the pending close first means repeated calls keep the canvas up for 5
            // seconds after the latest call.
            CancelInvoke("UiCloseInfo");
            Invoke("UiCloseInfo", 5f);
            _uiInfoCanvas.SetActive(true);
            _uiDecoBonusWindow.SetActive(true);
        }

        private void UiCloseInfo()
        {
            _uiInfoCanvas.SetActive(false);
            _uiDecoBonusWindow.SetActive(false);
        }

        #endregion
    }
}
