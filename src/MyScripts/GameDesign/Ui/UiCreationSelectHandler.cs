/*
 * Drives one entry in the creation menu. SetData fills it with a CreationData and its preview
 * object, and each OnEnable re-evaluates whether the player can create it right now.
 * CheckIfItCanCreate runs a chain of gates (DLC, demo, build region, coins, skills, items, free
 * animal/pet/vehicle slot), setting the shared selectable flag and swapping the button's color
 * block. Clicks go through SelectCreation, which on touchpad hands the entry to PlayerHud and
 * otherwise calls BuildCreation. BuildCreation either plays a refusal sound or, after a 0.4 s
 * delay, passes the creation to GameManager. GameManager and PlayerHud are looked up with
 * GetComponentInParent, so the entry must sit in a hierarchy that has both.
 */
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameCore;
using MyScripts.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    [System.Serializable]
    public class UiCreationSelectHandler : JokerBehaviour
    {
        [Header("======== BASE DATA")]
        [SerializeField] private bool _enableLogs;
        [Header("======== BASE DATA")]
        [SerializeField] private Button itemButton;
        [SerializeField] private Image itemImg;
        [SerializeField] private TextMeshProUGUI itemName;
        /// <summary>
        /// Result of the last CheckIfItCanCreate; BuildCreation reads it to choose between building
        /// and the can't-use sound.
        /// </summary>
        [SerializeField][ReadOnly] private bool selectable;
        private GameManager gameManager;
        private PlayerHud playerHud;

        [Header("======== DETAILS")]
        [Tooltip("Prop or building for creation.")]
        [SerializeField] private CreationData propOrBuildToCreate;
        [Tooltip("The pre visualization prop to act as a place holder before creating. MUST be in the scene already.")]
        [SerializeField] private Transform objPreViz;
        
        [Header("======== ENABLED")]
        [SerializeField] private ColorBlock colorBlockEnabled;
        [Header("======== DISABLED")]
        [SerializeField] private ColorBlock colorBlockDisabled;

        [Header("======== DEMO VERSION")]
        [SerializeField] private GameObject uiImgNotAvailable;

        private void OnEnable()
        {
            // On the first activation OnEnable runs before Start, so the references are fetched
            // here too; CheckIfItCanCreate below needs both of them.
            if (gameManager == null)
            {
                gameManager = GetComponentInParent<GameManager>();
            }

            if (playerHud == null)
            {
                playerHud = GetComponentInParent<PlayerHud>();
            }

            CheckIfItCanCreate();
        }

        private void Start()
        {
            // Fetches unconditionally. SetData also calls this directly when gameManager is still
            // missing, for example when data is assigned before the object was ever enabled.
            gameManager = GetComponentInParent<GameManager>();
            playerHud = GetComponentInParent<PlayerHud>();
        }

        public void SetData(CreationData iData, Transform preViz)
        {
            if (gameManager == null)
            {
                Start();
            }

            propOrBuildToCreate = iData;
            objPreViz = preViz;
            itemName.text = Language_GetCreationPropsName(propOrBuildToCreate.GetName);
            itemImg.sprite = propOrBuildToCreate.GetPicture;
            // The preview stays hidden here; it is passed to the CreationData and later to
            // GameManager.CreationSelectItem in SelectInTime.
            objPreViz.gameObject.SetActive(false);
            propOrBuildToCreate.SetPreVizObj = objPreViz;
            
            uiImgNotAvailable.SetActive(IsGameDemo && iData.IsDemoUnavailable);
        }
        
        /// <summary>
        /// Starts from enabled, and each failing gate sets selectable false and the disabled
        /// colors; most gates return at once, so later gates run only if the earlier ones passed.
        /// </summary>
        private void CheckIfItCanCreate()
        {
            selectable = true;
            itemButton.colors = colorBlockEnabled;
            itemButton.interactable = true;

            // The DLC gate comes before the debug bypass, so DLC items stay disabled even with
            // free build on; unlike the other refusals it logs nothing.
            if (propOrBuildToCreate.IsParkDlc && !CoreManager.Instance.IsParkDlcEnabled)
            {
                selectable = false;
                itemButton.colors = colorBlockDisabled;
                return;
            }

            //GameManager Debug Check
            if (GameManager.Instance.DebugFreeBuild)
            {
                if (_enableLogs)
                {
                    Debug.Log("Debug is enabled, no need to check creation.");
                }

                // Free build skips the demo, region, coin, skill, item and slot gates, leaving the
                // entry enabled. The bypass reads the GameManager singleton, while the gates below
                // use the parent gameManager reference.
                return;
            }

            if (propOrBuildToCreate.IsDemoUnavailable && IsGameDemo)
            {
                selectable = false;
                itemButton.colors = colorBlockDisabled;
                if (_enableLogs)
                {
                    Debug.Log("Not available for demo.");
                }

                return;
            }

            // An exterior item is refused while the current region is interior, and an interior
            // item while it is exterior; any other build region on the item skips this gate.
            if (propOrBuildToCreate.GetBuildRegion == CreationRegion.ExteriorEnabled)
            {
                if(gameManager.GetCreationRegion == CreationRegion.InteriorEnabled)
                {
                    selectable = false;
                    itemButton.colors = colorBlockDisabled;
                    if (_enableLogs)
                    {
                        Debug.Log("Region not available to build (INTERIOR).");
                    }

                    return;
                }
            }
            else if (propOrBuildToCreate.GetBuildRegion == CreationRegion.InteriorEnabled)
            {
                if (gameManager.GetCreationRegion == CreationRegion.ExteriorEnabled)
                {
                    selectable = false;
                    itemButton.colors = colorBlockDisabled;
                    if(_enableLogs)
                    {
                        Debug.Log("Region not available to build (EXTERIOR).");
                    }
                    
                    return;
                }
            }

            // Example: an item costing 50 coins with the player holding 30 is disabled. A cost of
            // 0 never checks coins.
            if(propOrBuildToCreate.GetCoinsRequired > 0)
            {
                if(propOrBuildToCreate.GetCoinsRequired > gameManager.GetPlayerCharacterData.GetCoins)
                {
                    selectable = false;
                    itemButton.colors = colorBlockDisabled;
                    if(_enableLogs)
                    {
                        Debug.Log("Not enough coins");
                    }
                        
                    return;
                }
            }

            //Skill Handler to check creating requirements.
            if (!playerHud.CreationCheck_RequiredSkillLevel(propOrBuildToCreate, true))
            {
                selectable = false;
            }

            // A skill failure returns here, so the item requirement check never runs for it.
            if(!selectable)
            {
                if (_enableLogs)
                {
                    Debug.Log("Not enough skills.");
                }
                itemButton.colors = colorBlockDisabled;
                return;
            }

            //Inventory Item Handler to check creating requirements.
            if (!playerHud.CreationCheck_RequiredItems(propOrBuildToCreate, 1, true))
            {
                selectable = false;
            }

            // An item shortfall disables the entry without returning. The slot block below still
            // runs, and its early returns only end the method, so selectable stays false.
            if(!selectable)
            {
                itemButton.colors = colorBlockDisabled;
            }
            
            //============= Animal and Vehicle Check
            if (propOrBuildToCreate.GetPropIdLinked == -1)
            {
                // A linked prop id of -1 marks a creation that needs a free slot from GameManager,
                // and each lookup returns -1 when there is none. Animal, pet and vehicle are tried
                // in that order, and the first one with a slot ends the check.
                if (propOrBuildToCreate.GetAnimalData != null)
                {
                    var animalPropId = gameManager.Animal_GetAvailablePropId(propOrBuildToCreate.GetAnimalData.GetAnimalId);
                    if (animalPropId != -1)
                    {
                        if(_enableLogs)
                        {
                            Debug.Log("Can build animal");
                        }
                        
                        return;
                    }
                }
                
                if (propOrBuildToCreate.GetPetData != null)
                {
                    var petPropId = gameManager.Pet_GetAvailablePropId(propOrBuildToCreate.GetPetData.GetPetId);
                    if (petPropId != -1)
                    {
                        if(_enableLogs)
                        {
                            Debug.Log("Can build pet");
                        }
                        
                        return;
                    }
                }
                
                if (propOrBuildToCreate.GetVehicleData != null)
                {
                    var garageId = gameManager.Vehicle_GetAvailableGaragePropId(propOrBuildToCreate.GetVehicleData.GetVehicleType);
                    if(garageId != -1)
                    {
                        if(_enableLogs)
                        {
                            Debug.Log("Can build vehicle");
                        }
                        
                        return;
                    }
                }
                
                // Reached when no attached data found a slot, including when all three are null,
                // so such an unlinked creation is always disabled.
                selectable = false;
                itemButton.colors = colorBlockDisabled;
                if (_enableLogs)
                {
                    Debug.Log("Can't build animal, vehicle or pet");
                }
            }
        }

        /// <summary>
        /// On touchpad the entry goes to PlayerHud instead of being built at once; any other input
        /// builds directly.
        /// </summary>
        public void SelectCreation()
        {
            if (GamepadPlatformSetter.UsingTouchpad)
            {
                playerHud.SelectCreationToBuild(this);
                return;
            }
            
            BuildCreation();
        }

        public void BuildCreation()
        {
            // Repeats the demo gate at click time, because the free-build bypass in
            // CheckIfItCanCreate returns before the demo gate and leaves such items selectable.
            if (propOrBuildToCreate.IsDemoUnavailable && IsGameDemo)
            {
                playerHud.GetAudioItemCantUse.Play();
                return;
            }

            if (selectable)
            {
                // The method is invoked by its name string, so renaming SelectInTime breaks this
                // without a compile error. Details close immediately, while selection fires 0.4 s
                // later.
                Invoke("SelectInTime", 0.4f);
                CloseDetails();
            }
            else
            {
                playerHud.GetAudioItemCantUse.Play();
            }
        }

        private void SelectInTime()
        {
            playerHud.GetAudioItemSelect.Play();

            // Uses the same -1 rule as the slot check to pick the kind; if the data carries
            // several of animal, pet and vehicle, several flags are true together.
            var isAnimal = propOrBuildToCreate.GetPropIdLinked == -1 && propOrBuildToCreate.GetAnimalData != null;
            var isPet = propOrBuildToCreate.GetPropIdLinked == -1 && propOrBuildToCreate.GetPetData != null;
            var isModVehicle = propOrBuildToCreate.GetPropIdLinked == -1 && propOrBuildToCreate.GetVehicleData != null;
            gameManager.CreationSelectItem(propOrBuildToCreate, objPreViz, isAnimal, isModVehicle, isPet);
        }

        public void ShowDetails()
        {
            gameManager.CreationShowDetails(propOrBuildToCreate);
        } 
        
        public void ShowDetailsTouch()
        {
            // Returns early on touchpad, so the details open only from other input; ShowDetails
            // itself opens them unconditionally.
            if (GamepadPlatformSetter.UsingTouchpad)
            {
                return;
            }
                
            ShowDetails();
        }

        public void CloseDetails()
        {
            gameManager.CreationCloseDetails();
        }
        
        public void CloseDetailsTouch()
        {
            // Mirrors ShowDetailsTouch: on touchpad nothing closes here, and the details are
            // instead closed through BuildCreation.
            if (GamepadPlatformSetter.UsingTouchpad)
            {
                return;
            }
                
            CloseDetails();
        }

        public void PlayHighlight()
        {
            playerHud.GetAudioHighlight.Play();
        }
    }
}
