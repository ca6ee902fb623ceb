// Staff from the start: a staff house built in build mode, a tourist hired with the work contract, paid each day, at work
// in the shop, fired from the staff window; firing with none hired is refused.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.StaffSystem;
using MyScripts.GameDesign.Tourists;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StaffJobsTests : EngineTest
    {
        /// <summary>
        /// The controller's current interaction target, compared with the tourist's transform to
        /// tell when the player is facing them.
        /// </summary>
        private static Transform Target => (Transform)Wire.Get(Controller, "interactionTarget");

        /// <summary>
        /// The sign picks the direction and the walk stops within 0.3 units. From x = 8 toward 2,
        /// the sign is -1 and the walk ends at about 2.3 or below.
        /// </summary>
        private static void WalkAlongX(float x) => Walk("Horizontal", Mathf.Sign(x - Player.position.x), () => Mathf.Abs(Player.position.x - x) < 0.3f);

        /// <summary>Opens build mode by key, picks the creation in its menu, places it where the mouse points and leaves.</summary>
        private static InteractionHandler Build(CreationMainType menu, int propId, Vector3 at)
        {
            // The creation key opens build mode, and the chosen menu shows its entries.
            Press(CoreManager.Instance.GetInputData.GetActionCreation);
            Hud.CreationSubMenuOpen((int)menu);
            var menus = (UiCreationData[])Wire.Get(Hud, "uiCreationDataList");
            // The entry is found by its object name; Find returns null for an unknown prop, so
            // this line throws.
            menus[(int)menu].GetUiContentWindow.transform.Find("Ui-Creation-" + propId).GetComponent<UiCreationSelectHandler>().SelectCreation();
            Host.StepSeconds(0.5f);
            // The mouse is placed on the screen point of the target world position, and the next
            // frame moves the placement there.
            Input.mousePosition = CameraController.Instance.GetMyCamera.WorldToScreenPoint(at);
            Host.Step();
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();
            // Returns null when nothing player-owned with that prop id exists, so the NotNull
            // check below catches a failed placement.
            return UnityEngine.Object.FindObjectsOfType<InteractionHandler>().FirstOrDefault(p => p.IsPlayerOwned && p.GetPrefabInstanceId == propId);
        }

        [Fact]
        public void Staff_HiredWithTheContractAndAHouse_PaidEachDay_SellsInTheShop_FiredLeavesWorldAndSave_NoneHiredIsRefused()
        {
            StartNewGame();
            Host.StepSeconds(2.5f);
            // The shop goes 6 units right and 6 down from the player, and the staff house 6 right
            // and 4 up.
            InteractionHandler shop = Build(CreationMainType.Shops, Content.ShopProp, Player.position + new Vector3(6f, 0f, -6f));
            Assert.NotNull(Build(CreationMainType.Staff, Content.StaffHouseProp, Player.position + new Vector3(6f, 0f, 4f)));

            // the contract lies by the house; tourists come from the day after the pier is mended
            WalkAlongX(2f);
            Host.Step(60);
            // The contract is picked up by hand-delivering its trigger once the player is nearby.
            var contract = UnityEngine.Object.FindObjectsOfType<PropComponentItem>().First(i => i.GetItemData.GetItemDataId == Id("workContract"));
            Player.SendMessage("OnTriggerEnter", contract.GetComponent<Collider>());
            Host.Step();
            Assert.Equal(1, Count("workContract"));
            WalkAlongX(10f);
            var pier = GameObject.Find("QuestTrigger-OldPier").GetComponent<Collider>();
            Walk("Vertical", 1f, () => pier.bounds.Contains(Player.position));
            pier.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
            // The pier quest is completed the same way as in QuestJobsTests, and the test waits
            // until play resumes.
            Assert.True(Host.StepUntil(() => GameManager.Instance.Quest_CheckIfHasQuestCompleted(2) && Playing, 600));
            // Crosses midnight, then advances the new day's clock.
            PassMidnight();
            GameManager.Instance.DayCycleAdvanceTime(6f);

            Hud.PlayerMenusToggle(2);
            Host.Step();
            ((UiItemHandler[])Wire.Get(Hud, "uiItemHandlers")).First(s => s.itemSaveData?.GetItemDataId == Id("workContract")).SelectItem(false);
            string key = CoreManager.Instance.GetInputData.GetActionQuickSlot(1);
            Press(key);
            Hud.PlayerMenusToggle(2);
            Host.Step();
            Press(key);
            // down to the beach, where a tourist who came by boat sits still at a beach place
            Walk("Vertical", -1f, () => Player.position.z < 12f);
            TouristController tourist = null;
            // The assignment inside the lambda keeps the first relaxing tourist found, waiting up
            // to 3600 frames.
            Assert.True(Host.StepUntil(() => (tourist = GameManager.Instance.GetAllTourists.FirstOrDefault(t => t.GetTouristAction == TouristAction.Relaxing)) != null, 3600));
            WalkAlongX(tourist.transform.position.x);
            Walk("Vertical", -1f, () => Target == tourist.transform);
            // Interacting with a tourist while holding the contract hires them: a StaffController
            // appears, the contract is used up and one hire is saved.
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Host.Step();
            StaffController staff = UnityEngine.Object.FindObjectOfType<StaffController>();
            Assert.NotNull(staff);
            Assert.Equal(0, Count("workContract"));
            Assert.Single(GameManager.Instance.GetSavedDataWorld.GetListOfStaffHired);

            int coins = Character.GetCoins;
            PassMidnight();
            // The next midnight takes the first entry of the salary list from the coins.
            Assert.Equal(coins - StaffManager.Instance.GetStaffSalaries[0], Character.GetCoins);

            // Menu index 10 opens the staff window, and the first row shows the new hire.
            Hud.PlayerMenusToggle(10);
            Host.Step();
            var rows = (UiStaffData)Wire.Get(Hud, "_uiStaffData");
            Assert.True(rows.StaffObj[0].activeSelf);
            // Picks the dropdown's second option, then calls the HUD handler directly.
            rows.StaffDropdown[0].value = 1;
            Hud.Staff_DropdownChanged();
            Host.Step();
            // the row's role label follows the new job
            Assert.Equal(CoreManager.Instance.GetLanguageInfo.Language_GetText("staffSeller"), rows.StaffRole[0].text);
            Assert.True(shop.GetComponentShop.HasSeller());
            // The new seller is placed exactly at the shop's position.
            Assert.Equal(shop.transform.position, staff.transform.position);

            rows.StaffFireButton[0].onClick.Invoke();
            Host.Step();
            // The fired staff object is destroyed, which Unity's equality reports as null, and the
            // shop loses its seller.
            Assert.True(staff == null);
            Assert.False(shop.GetComponentShop.HasSeller());
            Assert.Empty(GameManager.Instance.GetSavedDataWorld.GetListOfStaffHired);
            Assert.False(rows.StaffObj[0].activeSelf);

            // A second press with nobody hired changes nothing, and the saved list stays empty.
            rows.StaffFireButton[0].onClick.Invoke();
            Host.Step();
            Assert.Empty(GameManager.Instance.GetSavedDataWorld.GetListOfStaffHired);
        }
    }
}
