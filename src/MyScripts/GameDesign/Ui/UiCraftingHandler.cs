/*
 * Represents one craftable entry in the crafting list. SetupItem fills in the name and picture and
 * then decides whether the item can be made, colouring the button to match. SelectItemToCraft
 * either opens the output and hands the item to GameManager, or plays the can't-use sound. The
 * detail and highlight methods forward to PlayerHud, with the touch variants doing nothing on a
 * touchpad.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    [Serializable]
    public class UiCraftingHandler : JokerBehaviour
    {
        [Header("======== BASE DATA")]
        [SerializeField]
        Button itemButton;

        [SerializeField] Image itemImg;
        [SerializeField] TextMeshProUGUI itemName;
        /// <summary>
        /// Set only by CheckIfItCanCreate.
        /// </summary>
        [SerializeField] [ReadOnly] bool selectable;
        GameManager gameManager;
        PlayerHud playerHud;

        public bool CanCraft => selectable;

        [Header("======== DETAILS")]
        [Tooltip("The item that you can create through crafting options.")]
        [SerializeField]
        [ReadOnly]
        ItemData itemToCreate;

        [Header("======== ENABLED")]
        [SerializeField]
        ColorBlock colorBlockEnabled;

        [Header("======== DISABLED")]
        [SerializeField]
        ColorBlock colorBlockDisabled;

        ColorBlock _originalColorBlock;

        void Start()
        {
            gameManager = GetComponentInParent<GameManager>();
            playerHud = GetComponentInParent<PlayerHud>();
        }

        //Used on startup, so it won't bug out cause playerHud is not active yet.
        public void SetupItem(ItemData itemSetup)
        {
            // SetupItem can run before Start, so it resolves the parents itself.
            if (gameManager == null) gameManager = GetComponentInParent<GameManager>();
            if (playerHud == null) playerHud = GetComponentInParent<PlayerHud>();

            itemToCreate = itemSetup;
            itemName.text = Language_GetItemName(itemToCreate.GetLocalizationNameId, itemToCreate.IsSuperSeed);
            itemImg.sprite = itemToCreate.GetPicture;
            CheckIfItCanCreate();
        }

        /// <summary>
        /// Starts from enabled and then applies the checks in order: debug free build, demo
        /// availability, skill level, materials. The button stays interactable in every case, so
        /// even a disabled-looking entry still reaches SelectItemToCraft and plays the can't-use
        /// sound.
        /// </summary>
        void CheckIfItCanCreate()
        {
            selectable = true;
            itemButton.colors = colorBlockEnabled;
            itemButton.interactable = true;
            // In debug free build, every item stays craftable.
            if (GameManager.Instance.DebugFreeBuild) return;
            
            if (IsGameDemo && itemToCreate.GetDemoUnavailable)
            {
                selectable = false;
                itemButton.colors = colorBlockDisabled;
                return;
            }

            if (!playerHud.CraftingCheck_RequiredSkillLevel(itemToCreate, true)) selectable = false;
            if (!selectable)
            {
                itemButton.colors = colorBlockDisabled;
                return;
            }
            
            // Asks how many of the item the materials can make, here for a quantity of 1; zero
            // means not even one.
            if (playerHud.CraftingCheck_RequiredItems(itemToCreate, 1, true) == 0)
            {
                selectable = false;
                itemButton.colors = colorBlockDisabled;
            }
        }

        public void SelectItemToCraft()
        {
            if (selectable)
            {
                playerHud.CraftingOutputToggle(true);
                playerHud.SelectCraftingItem(itemButton);
                playerHud.GetAudioItemSelect.Play();
                gameManager.CraftingAddItemToCraft(itemToCreate);
            }
            else
            {
                playerHud.CraftingOutputToggle(false);
                playerHud.GetAudioItemCantUse.Play();
            }

            // Reports the touch selection whether or not the item could be crafted.
            playerHud.UITouchSelect(gameObject);
        }

        public void ShowDetails() => playerHud.CraftingShowDetails(itemToCreate);
        
        public void ShowDetailsTouch()
        {
            // On a touchpad, details are not opened through this path.
            if (GamepadPlatformSetter.UsingTouchpad) return;
            playerHud.CraftingShowDetails(itemToCreate);
        }
        
        public void CloseDetails() => playerHud.CraftingCloseDetails();
        
        public void CloseDetailsTouch()
        {
            if (GamepadPlatformSetter.UsingTouchpad) return;
            playerHud.CraftingCloseDetails();
        }

        public void PlayHighlight() => playerHud.GetAudioHighlight.Play();
    }
}
