// The outdoor jobs from the start: fighting the pirates, digging treasure, fishing and growing crops.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.TreasureSystem;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a new game and drives the player with walking and key presses through the
    /// shared helpers below. Item counts are read back by item name.
    /// </summary>
    public class OutdoorsJobsTests : EngineTest
    {
        /// <summary>Walks along z, then along x, to where items lie, and picks them up as they fly in.</summary>
        private static void PickUpAt(float x, float z)
        {
            // The target is reached with a 0.3 tolerance on each axis. For example, with the
            // player at z 5 and a target at 12, Mathf.Sign gives +1, and Walk moves up until z is
            // within 0.3 of 12.
            if (Mathf.Abs(Player.position.z - z) > 0.3f) Walk("Vertical", Mathf.Sign(z - Player.position.z), () => Mathf.Abs(Player.position.z - z) < 0.3f);
            if (Mathf.Abs(Player.position.x - x) > 0.3f) Walk("Horizontal", Mathf.Sign(x - Player.position.x), () => Mathf.Abs(Player.position.x - x) < 0.3f);
            // Sixty frames let nearby items fly to the player before the check.
            Host.Step(60);
            // ToArray takes the list before the loop, so picking items up cannot change what is
            // being iterated. Only items within 0.5 of the player are taken.
            foreach (var item in UnityEngine.Object.FindObjectsOfType<PropComponentItem>().Where(i => Vector3.Distance(i.transform.position, Player.position) < 0.5f).ToArray())
            {
                // The trigger is raised by hand with the item's collider, as the physics contact
                // would.
                Player.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
            }
            Host.Step();
        }

        /// <summary>Puts an item in the hands: its quick slot is set in the inventory window, then its key is pressed.</summary>
        private static void Hold(string item)
        {
            Hud.PlayerMenusToggle(2);
            Host.Step();
            ((UiItemHandler[])Wire.Get(Hud, "uiItemHandlers")).First(s => s.itemSaveData?.GetItemDataId == Id(item)).SelectItem(false);
            string key = CoreManager.Instance.GetInputData.GetActionQuickSlot(1);
            // Pressing quick slot 1 with an item selected in the open window assigns it to that
            // slot.
            Press(key);
            Hud.PlayerMenusToggle(2);
            Host.Step();
            // The same key, pressed after the window is closed, takes the slot's item into the
            // hands. The assert then checks the held item.
            Press(key);
            Assert.Equal(Id(item), Controller.GetItemOnHandsInUse.GetItemDataId);
        }

        /// <summary>Presses the interaction key on what the player faces, then waits until the action is over.</summary>
        private static void Interact()
        {
            // Waits up to 120 frames for the controller to have something to interact with, so the
            // key press is not lost on nothing.
            Assert.True(Host.StepUntil(() => Wire.Get(Controller, "interactionTarget") != null, 120));
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            // Ninety frames let the interaction's animation and effect finish before the caller
            // checks the result.
            Host.Step(90);
        }

        /// <summary>Uses an item from the open inventory window, as its Use button does.</summary>
        private static void UseItem(string item)
        {
            Hud.PlayerMenusToggle(2);
            Host.Step();
            ((UiItemHandler[])Wire.Get(Hud, "uiItemHandlers")).First(s => s.itemSaveData?.GetItemDataId == Id(item)).SelectItem(false);
            Hud.UseItem();
            Hud.PlayerMenusToggle(2);
            // Ten frames let the used item's effect apply before the caller counts items.
            Host.Step(10);
        }

        /// <summary>Walks north until the player faces that prop.</summary>
        private static void WalkNorthTo(Transform prop)
        {
            // The x axis is aligned first, so the walk north then runs straight into the prop.
            if (Mathf.Abs(Player.position.x - prop.position.x) > 0.3f) Walk("Horizontal", Mathf.Sign(prop.position.x - Player.position.x), () => Mathf.Abs(Player.position.x - prop.position.x) < 0.3f);
            // Stops only when the controller's target is exactly this prop, not merely any target.
            Walk("Vertical", 1f, () => (Transform)Wire.Get(Controller, "interactionTarget") == prop);
        }

        /// <summary>The game's own day turnover: the clock is set just before midnight, as the online sync sets it, and the day rolls over as the game runs.</summary>
        private static void NextDay()
        {
            int day = GameManager.Instance.GetCurrentDate.day;
            ((TimeWeatherManager)Wire.Get(GameManager.Instance, "timeWeatherManager")).SetCurrentTimeOfDay(23.99f);
            // The day counter must change within 120 frames after the clock is set to 23.99.
            Assert.True(Host.StepUntil(() => GameManager.Instance.GetCurrentDate.day != day, 120));
        }

        /// <summary>
        /// Text of the character's floating message, used to check refusals such as the
        /// missing-bait notice.
        /// </summary>
        private static string Message => ((TMP_Text)Wire.Get(Controller, "_ui3dMessageText")).text;

        [Fact]
        public void Pirate_ComesOutInItsRegion_HurtsAndPoisons_IsDefeatedBySword_DropsLootAndXp()
        {
            StartNewGame();
            // The starting items lie at (10, 12); the sword is among them.
            PickUpAt(10f, 12f);
            Hold("sword");
            float health = Character.GetCurrentHealth;
            // The pirate exists only in its region, so the player walks south until a
            // CreatureController appears.
            Walk("Vertical", -1f, () => UnityEngine.Object.FindObjectOfType<CreatureController>() != null);
            CreatureController pirate = UnityEngine.Object.FindObjectOfType<CreatureController>();
            // Waits up to 600 frames for the pirate to hurt the player. The poisoned buffer must
            // then hold a positive value.
            Assert.True(Host.StepUntil(() => Character.GetCurrentHealth < health, 600));
            Assert.True(Character.GetBuffersList[(int)PlayerBuffs.Poisoned] > 0f);

            int xp = Character.GetSkillListXp[(int)SkillType.Combat];
            int items = UnityEngine.Object.FindObjectsOfType<PropComponentItem>().Length;
            // Each pass holds attack for one frame and releases it, so every pass is a fresh
            // attack. The loop ends when the pirate is deactivated.
            Assert.True(Host.StepUntil(() =>
            {
                Host.SetButton(CoreManager.Instance.GetInputData.GetActionAttack, true);
                Host.Step();
                Host.SetButton(CoreManager.Instance.GetInputData.GetActionAttack, false);
                return !pirate.gameObject.activeSelf;
            }, 600));
            // A level-up is accepted in place of a gain of at least 10 combat xp.
            Assert.True(Character.GetSkillListXp[(int)SkillType.Combat] >= xp + 10 || Character.GetSkillListLevel[(int)SkillType.Combat] > 0);
            // Loot is the item props lying within 0.1 of where the pirate stood.
            var loot = UnityEngine.Object.FindObjectsOfType<PropComponentItem>().Where(i => Vector3.Distance(i.transform.position, pirate.transform.position) < 0.1f).ToArray();
            Assert.Contains(loot, i => i.GetItemData.GetItemDataId == 2);
            Assert.Contains(loot, i => i.GetItemData.GetItemDataId == 3);
            // The dropped quantity of item 2, summed over its props, must be between 1 and 3.
            Assert.InRange(loot.Where(i => i.GetItemData.GetItemDataId == 2).Sum(i => i.DropQuantity), 1, 3);
        }
    
        [Fact]
        public void TreasureMap_ActivatesASpot_TheShovelDigsItOut_TakingItGivesTheLootAndFreesIt_AFourthSpotIsRefused()
        {
            StartNewGame();
            // The items at (10, 27) include four treasure maps.
            PickUpAt(10f, 27f);
            Assert.Equal(4, Count("treasureMap"));
            UseItem("bottleWithWater");
            Hold("shovel");
            var spots = UnityEngine.Object.FindObjectsOfType<TreasureHandler>();
            // Three maps are used. Their spots may come active a few frames later, because of the
            // retry described below.
            for (int i = 0; i < 3; i++) UseItem("treasureMap");
            // The manager picks a spot at random and tries again, a few frames on, when it picked an active one.
            Assert.True(Host.StepUntil(() => spots.Count(s => s.IsDigPlaceActive) == 3, 120));
            // One map is left, so each of the three uses consumed one map.
            Assert.Equal(1, Count("treasureMap"));
            // A fourth map with three spots active is refused: no new spot comes active and the
            // map is not consumed.
            UseItem("treasureMap");
            Assert.Equal(3, spots.Count(s => s.IsDigPlaceActive));
            Assert.Equal(1, Count("treasureMap"));

            // The nearest active spot is chosen, to keep the walk short.
            TreasureHandler spot = spots.Where(s => s.IsDigPlaceActive).OrderBy(s => Vector3.Distance(s.transform.position, Player.position)).First();
            WalkNorthTo(spot.transform);
            // Three hits with the shovel bring the treasure out.
            for (int hit = 0; hit < 3; hit++) Interact();
            Assert.True(spot.IsTreasureOut);
            Assert.Equal(0, Count("pearl"));
            // Taking the treasure gives three pearls, hides it again and frees the spot, leaving
            // two active.
            Interact();
            Assert.Equal(3, Count("pearl"));
            Assert.False(spot.IsTreasureOut);
            Assert.Equal(2, spots.Count(s => s.IsDigPlaceActive));
        }

        [Fact]
        public void FishingWithBait_TheCastBringsABite_PullingLandsTheFish_WithoutBaitTheCastIsRefused()
        {
            StartNewGame();
            // The fishing rod and the worms lie at (18, 24).
            PickUpAt(18f, 24f);
            Hold("fishingRod");
            // Attack casts the line. Waiting until no worms remain shows the bait was used and a
            // bite came.
            Press(CoreManager.Instance.GetInputData.GetActionAttack);
            Assert.True(Host.StepUntil(() => Count("worms") == 0, 600));
            // Interaction pulls in the line and lands one sardine.
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.Equal(1, Count("sardine"));

            Host.Step(90);
            // A second cast without worms shows the localized no-bait text as the character's
            // message.
            Press(CoreManager.Instance.GetInputData.GetActionAttack);
            Assert.Equal(CoreManager.Instance.GetLanguageInfo.Language_GetText("charMsg_noBait"), Message);
            // After 600 more frames the sardine count is unchanged, so no cast took place.
            Host.Step(600);
            Assert.Equal(1, Count("sardine"));
        }

        [Fact]
        public void Seeds_PlantedInTheField_GrowWithTheDays_AndAreHarvestedIntoTheInventory()
        {
            StartNewGame();
            // The carrot seeds lie at (2, 14).
            PickUpAt(2f, 14f);
            Hold("carrotSeeds");
            // The crop field is found by its scene object name.
            var field = GameObject.Find("CropField").GetComponent<PropComponentCrop>();
            WalkNorthTo(field.transform);
            Interact();
            Assert.True(field.IsSeedPlanted);
            // Planting used the only seed held.
            Assert.Equal(0, Count("carrotSeeds"));

            NextDay();
            // After one day the field is not ready. Interacting then harvests nothing, and no
            // carrot appears.
            Interact();
            Assert.Equal(0, Count("carrot"));
            NextDay();
            // After a second day the field is ready. The harvest gives three carrots and empties
            // the field.
            Assert.True(field.GetReadyToHarvest);
            Interact();
            Assert.Equal(3, Count("carrot"));
            Assert.False(field.IsSeedPlanted);
        }
    }
}
