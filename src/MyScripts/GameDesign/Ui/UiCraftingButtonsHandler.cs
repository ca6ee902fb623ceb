/*
 * Finds the parent PlayerHud at Start; Select then selects the HUD's last focused object through
 * its UiButtonAnimator.
 */
using System;
using MyScripts.GameCore;
using UnityEngine.EventSystems;

namespace MyScripts.GameDesign.Ui
{
    [Serializable]
    public class UiCraftingButtonsHandler : JokerBehaviour
    {
        PlayerHud playerHud;

        void Start()
        {
            playerHud = GetComponentInParent<PlayerHud>();
        }

        public void Select()
        {
            playerHud.lastFocus.GetComponent<UiButtonAnimator>().UiSelect();
        }
    }
}
