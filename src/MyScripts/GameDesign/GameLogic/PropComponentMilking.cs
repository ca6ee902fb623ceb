/*
 * Runs a milking stanchion that calls nearby animals of one configured type whose milk is full,
 * holds at most one of them, shows a cow graphic while it is occupied, and hands milk collection
 * to the animal inside. Start subscribes four GameManager events and OnDestroy unsubscribes them;
 * each handler drops events whose prop id does not match this prop's InteractionHandler. In
 * multiplayer a non-master client forwards calling and milking requests through the Online_
 * methods, and the master does the work and broadcasts when an animal is placed.
 */
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    public class PropComponentMilking : JokerBehaviour
    {
        #region AttributesGeneral

        /// <summary>
        /// Measured in world units from this prop's position; CheckAnimalsNearby skips animals
        /// farther away than this.
        /// </summary>
        [Tooltip("Radius to search.")]
        [SerializeField] private float searchRadius = 14f;
        /// <summary>
        /// Counts animals sent per CheckAnimalsNearby call, not animals that arrive.
        /// </summary>
        [Tooltip("Max number of animals to call.")]
        [SerializeField] private int maxAnimalsToCallAround = 6;
        [Header("======== SETUP")]
        [Tooltip("Animal ID to search to.")]
        [SerializeField] private AnimalIds animalToSearch;
        [Tooltip("Layer where animals are.")]
        [SerializeField] private LayerMask animalLayer;
        [Tooltip("Just a regular cow to show as graphics when there is one inside.")]
        [SerializeField] private GameObject cowGraphicToShowInside;
        [Tooltip("Item to create when the player interacts with the stanchion and all requirements are met.")]
        [SerializeField] private ItemData itemToCreate;
        [Header("======== ANIMAL INSIDE")]
        [SerializeField] private Transform animalSlotPosition;
        /// <summary>
        /// The single occupant; TryToAddToTheMilkingStanchion refuses any animal while this is set.
        /// </summary>
        [SerializeField, ReadOnly] private AnimalController animalInside;
        [Tooltip("There is a bool to make it work with online.")]
        [SerializeField, ReadOnly] private bool isAnimalInside;
        private InteractionHandler propScript;
        private Transform myTransform;
        
        public InteractionHandler GetPropScript => propScript;
        public ItemData GetItemToCreate => itemToCreate;
        public bool IsAnimalInside => isAnimalInside;
        
        #endregion
        
        #region UnityFunctions

        private void OnDestroy()
        {
            GameManager.OnPropGoToMilkStanchion -= OnGoToMilkStanchion;
            GameManager.OnPropAnimalInMilkStanchion -= OnInsideMilkStanchion;
            GameManager.OnAnimalRemoveFromMilkStanchion -= OnRemoveFromMilkStanchion;
            GameManager.OnPropGetMilk -= OnGetMilk;
        }

        private void Start()
        {
            GameManager.OnPropGoToMilkStanchion += OnGoToMilkStanchion;
            GameManager.OnPropAnimalInMilkStanchion += OnInsideMilkStanchion;
            GameManager.OnAnimalRemoveFromMilkStanchion += OnRemoveFromMilkStanchion;
            GameManager.OnPropGetMilk += OnGetMilk;
            propScript = GetComponent<InteractionHandler>();
            myTransform = GetComponent<Transform>();
            // Hidden until an animal is placed, because AnimalSetInMilkStanchion is the only code
            // that shows it.
            cowGraphicToShowInside.SetActive(false);
        }
        
        #endregion
        
        #region Events

        private void OnGoToMilkStanchion(int propId)
        {
            // Compares the owned-or-scenery id because Online_GoToMilkStanchion sends that id; the
            // other handlers compare the player-owned id.
            if(propScript.GetOwnedIdOrSceneryId != propId)
                return;
            // Passes false so a request received from the network is handled here and not
            // forwarded again.
            CheckAnimalsNearby(false);
        }

        private void OnInsideMilkStanchion(int propId, int animalUniqueId)
        {
            if(propScript.GetOwnedIdByPlayer != propId)
                return;
            AnimalSetInMilkStanchion();
        }
        
        private void OnRemoveFromMilkStanchion(int animalUniqueId, int propId, Vector3 destination, bool consumeMilk)
        {
            if(propScript.GetOwnedIdByPlayer != propId)
                return;
            RemoveCowFromInside();
        }

        private void OnGetMilk(int propId)
        {
            if(propScript.GetOwnedIdByPlayer != propId)
                return;
            // Only the master consumes, because on a client ConsumeMilkFromCowAndRemove would just
            // forward the request again.
            if(IsMasterClient)
                ConsumeMilkFromCowAndRemove();
        }
        
        #endregion
        
        #region OnlineRegion
        
        /// <summary>
        /// Go through this method if client cast to Server.
        /// </summary>
        private void Online_GoToMilkStanchion()
        {
            GameManager.Instance.Online_PropGoToMilkStanchion(propScript.GetOwnedIdOrSceneryId);
        }
        
        /// <summary>
        /// Go through this method if client cast to Server.
        /// </summary>
        private void Online_SetAnimalInside(int animalUniqueId)
        {
            GameManager.Instance.Online_PropAnimalIsInMilkStanchion(propScript.GetOwnedIdByPlayer, animalUniqueId);
        }
        
        /// <summary>
        /// Go through this method if client cast to Server.
        /// </summary>
        private void Online_GetMilkFromAnimal()
        {
            GameManager.Instance.Online_PropGetMilk(propScript.GetOwnedIdByPlayer);
        }
        
        #endregion

        public void CheckAnimalsNearby(bool castOnline)
        {
            // A non-master client that is asked to broadcast sends the request to the master and
            // does no search itself; every other case searches locally.
            if (IsMultiplayer && !IsMasterClient & castOnline)
            {
                Online_GoToMilkStanchion();
                return;
            }
            List<AnimalController> animalsAvailable = GameManager.Instance.Animal_GetAllAnimalsByType(animalToSearch);
            int animalsCalled = 0;
            // Stops at the end of the list or at the cap, whichever comes first; with a cap of 6
            // and 10 eligible animals, only the first 6 in list order are called.
            for (int i = 0; i < animalsAvailable.Count && animalsCalled < maxAnimalsToCallAround; i++)
            {
                AnimalController animal = animalsAvailable[i];
                // An animal qualifies only when its milk progress has reached 100, it is
                // wandering, it is not busy and it is within searchRadius.
                if(animal.GetMyCreatureOwnedData.GetMilkProgress < 100f)
                    continue;
                if(animal.GetAnimalAction != AnimalAction.Wandering)
                    continue;
                if(animal.GetAnimalIsBusy)
                    continue;
                if(Vector3.Distance(animal.transform.position, myTransform.position) > searchRadius)
                    continue;
                animal.Action_GoingToMilkingStanchion(myTransform.position, this, true);
                animalsCalled++;
            }
        }

        /// <summary>
        /// Returns false while occupied, so the first animal to arrive is kept and later ones are
        /// refused; on success it snaps the animal to the slot, shows the graphic and, on the
        /// master, broadcasts the animal's unique id.
        /// </summary>
        public bool TryToAddToTheMilkingStanchion(AnimalController animalScript)
        {
            if(animalInside != null)
                return false;
            animalInside = animalScript;
            animalInside.transform.position = animalSlotPosition.position;
            AnimalSetInMilkStanchion();
            if (IsMultiplayer && IsMasterClient)
                Online_SetAnimalInside(animalInside.GetMyCreatureOwnedData.GetAnimalUniqueId);
            return true;
        }

        private void AnimalSetInMilkStanchion()
        {
            isAnimalInside = true;
            cowGraphicToShowInside.SetActive(true);
            VfxSystem.Instance.CallVFx((int)VfxType.TimerDone, cowGraphicToShowInside.transform.position, Quaternion.identity, false);
        }

        public void RemoveCowFromInside()
        {
            // Clears the flag, the graphic and the reference together so a new animal can be
            // accepted.
            isAnimalInside = false;
            cowGraphicToShowInside.SetActive(false);
            animalInside = null;
        }

        public void ConsumeMilkFromCowAndRemove()
        {
            if (IsMultiplayer && !IsMasterClient)
            {
                Online_GetMilkFromAnimal();
                return;
            }
            // Relies on animalInside having been set by TryToAddToTheMilkingStanchion on this
            // instance; the flag set by event handling does not set it.
            animalInside.CowRemoveFromStanchion(true);
        }

        public bool IsThereAnAnimalInside()
        {
            return isAnimalInside;
        }
    }
}
