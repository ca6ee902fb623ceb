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
    public class OutdoorsJobsTests : EngineTest
    {
        private static PlayerHud Hud => GameManager.Instance.GetPlayerHud;
        private static CharacterData Character => GameManager.Instance.GetPlayerCharacterData;
        private static Transform Player => GameObject.FindWithTag("Player").transform;
        private static PlayerController Controller => Player.GetComponent<PlayerController>();
        private static int Id(string item) => Content.ItemNamed(item).GetItemDataId;
        private static int Count(string item) => Character.GetItemsInventory.Where(i => i.GetItemDataId == Id(item)).Sum(i => i.GetQuantity);

        private static void Press(string action)
        {
            Host.SetButton(action, true);
            Host.Step();
            Host.SetButton(action, false);
            Host.Step();
        }

        private static void Walk(string axis, float value, Func<bool> until)
        {
            Host.SetAxis(axis, value);
            Assert.True(Host.StepUntil(until, 1200));
            Host.SetAxis(axis, 0f);
            Host.Step();
        }

        /// <summary>Walks along x, then along z, to where items lie, and picks them up as they fly in.</summary>
        private static void PickUpAt(float x, float z)
        {
            if (Mathf.Abs(Player.position.x - x) > 0.3f) Walk("Horizontal", Mathf.Sign(x - Player.position.x), () => Mathf.Abs(Player.position.x - x) < 0.3f);
            if (Mathf.Abs(Player.position.z - z) > 0.3f) Walk("Vertical", Mathf.Sign(z - Player.position.z), () => Mathf.Abs(Player.position.z - z) < 0.3f);
            Host.Step(60);
            foreach (var item in UnityEngine.Object.FindObjectsOfType<PropComponentItem>().Where(i => Vector3.Distance(i.transform.position, Player.position) < 0.5f).ToArray())
            {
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
            Press(key);
            Hud.PlayerMenusToggle(2);
            Host.Step();
            Press(key);
            Assert.Equal(Id(item), Controller.GetItemOnHandsInUse.GetItemDataId);
        }

        /// <summary>Presses the interaction key on what the player faces, then waits until the action is over.</summary>
        private static void Interact()
        {
            Assert.True(Host.StepUntil(() => Wire.Get(Controller, "interactionTarget") != null, 120));
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Host.Step(90);
        }

        private static string Message => ((TMP_Text)Wire.Get(Controller, "_ui3dMessageText")).text;

        [Fact]
        public void Pirate_ComesOutInItsRegion_HurtsAndPoisons_IsDefeatedBySword_DropsLootAndXp()
        {
            StartNewGame();
            PickUpAt(10f, 12f);
            Hold("sword");
            float health = Character.GetCurrentHealth;
            Walk("Vertical", -1f, () => UnityEngine.Object.FindObjectOfType<CreatureController>() != null);
            CreatureController pirate = UnityEngine.Object.FindObjectOfType<CreatureController>();
            Assert.True(Host.StepUntil(() => Character.GetCurrentHealth < health, 600));
            Assert.True(Character.GetBuffersList[(int)PlayerBuffs.Poisoned] > 0f);

            int xp = Character.GetSkillListXp[(int)SkillType.Combat];
            int items = UnityEngine.Object.FindObjectsOfType<PropComponentItem>().Length;
            Assert.True(Host.StepUntil(() =>
            {
                Host.SetButton(CoreManager.Instance.GetInputData.GetActionAttack, true);
                Host.Step();
                Host.SetButton(CoreManager.Instance.GetInputData.GetActionAttack, false);
                return !pirate.gameObject.activeSelf;
            }, 600));
            Assert.True(Character.GetSkillListXp[(int)SkillType.Combat] >= xp + 10 || Character.GetSkillListLevel[(int)SkillType.Combat] > 0);
            var loot = UnityEngine.Object.FindObjectsOfType<PropComponentItem>().Where(i => Vector3.Distance(i.transform.position, pirate.transform.position) < 0.1f).ToArray();
            Assert.Equal(2, loot.Length);
            Assert.Contains(loot, i => i.GetItemData.GetItemDataId == 2 && i.DropQuantity >= 1 && i.DropQuantity <= 3);
        }
    }
}
