// Pets and farm animals from the start: adopted or bought in build mode with their house, the pet following, petted and playing with the thrown ball, both fed and kept.
using System;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AnimalsJobsTests : EngineTest
    {
        private static Transform Target => (Transform)Wire.Get(Controller, "interactionTarget");

        /// <summary>Opens build mode by key and picks the creation (a pet's has no prop, -1) in its menu.</summary>
        private static void SelectCreation(CreationMainType menu, int propId)
        {
            Press(CoreManager.Instance.GetInputData.GetActionCreation);
            Hud.CreationSubMenuOpen((int)menu);
            var menus = (UiCreationData[])Wire.Get(Hud, "uiCreationDataList");
            menus[(int)menu].GetUiContentWindow.transform.Find("Ui-Creation-" + propId).GetComponent<UiCreationSelectHandler>().SelectCreation();
            Host.StepSeconds(0.5f);
        }

        /// <summary>Places the selected creation where the mouse points on the ground and leaves build mode.</summary>
        private static InteractionHandler Build(CreationMainType menu, int propId, Vector3 at)
        {
            SelectCreation(menu, propId);
            Input.mousePosition = CameraController.Instance.GetMyCamera.WorldToScreenPoint(at);
            Host.Step();
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();
            return UnityEngine.Object.FindObjectsOfType<InteractionHandler>().FirstOrDefault(p => p.IsPlayerOwned && p.GetPrefabInstanceId == propId);
        }

        /// <summary>Walks along x to the spot, picks up what lies there as it flies in.</summary>
        private static void PickUpAt(float x)
        {
            Walk("Horizontal", Mathf.Sign(x - Player.position.x), () => Mathf.Abs(Player.position.x - x) < 0.3f);
            Host.Step(60);
            foreach (var item in UnityEngine.Object.FindObjectsOfType<PropComponentItem>().Where(i => Vector3.Distance(i.transform.position, Player.position) < 0.5f).ToArray())
            {
                Player.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
            }
            Host.Step();
        }

        /// <summary>Lines up with the thing along x, then walks north until the player faces it.</summary>
        private static void WalkNorthTo(Transform thing)
        {
            if (Mathf.Abs(Player.position.x - thing.position.x) > 0.3f) Walk("Horizontal", Mathf.Sign(thing.position.x - Player.position.x), () => Mathf.Abs(Player.position.x - thing.position.x) < 0.3f);
            Walk("Vertical", 1f, () => Target == thing);
        }

        /// <summary>Opens the inventory window and selects the item's slot.</summary>
        private static void Select(string item)
        {
            Hud.PlayerMenusToggle(2);
            Host.Step();
            ((UiItemHandler[])Wire.Get(Hud, "uiItemHandlers")).First(s => s.itemSaveData?.GetItemDataId == Id(item)).SelectItem(false);
        }

        /// <summary>Puts an item in the hands: its quick slot is set in the inventory window, then its key is pressed.</summary>
        private static void Hold(string item)
        {
            Select(item);
            string key = CoreManager.Instance.GetInputData.GetActionQuickSlot(1);
            Press(key);
            Hud.PlayerMenusToggle(2);
            Host.Step();
            Press(key);
        }

        [Fact]
        public void Pet_AdoptedWithItsHouse_FollowsIsPettedFedAndFetchesTheThrownBall_IsKeptAfterSaveAndContinue_WithoutAHouseIsRefused()
        {
            StartNewGame();
            // by day: at night the player passes the animals by
            GameManager.Instance.DayCycleAdvanceTime(10f);
            Host.Step();
            SelectCreation(CreationMainType.Pets, -1);
            Host.StepSeconds(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<PetController>());
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();

            InteractionHandler house = Build(CreationMainType.Pets, Content.PetHouseProp, Player.position + new Vector3(0f, 0f, 5f));
            Assert.NotNull(house);
            SelectCreation(CreationMainType.Pets, -1);
            Host.StepSeconds(1f);
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();
            PetController dog = UnityEngine.Object.FindObjectOfType<PetController>();
            Assert.Equal(PetId.Dog, dog.GetMySavedOwnedData.GetPetTypeId);
            Assert.Equal(house.GetOwnedIdByPlayer, dog.GetMySavedOwnedData.GetHomePropId);

            // the water drunk leaves room in the bag for the ball lying by the pet food
            Select("bottleWithWater");
            Hud.UseItem();
            Hud.PlayerMenusToggle(2);
            PickUpAt(4f);
            Assert.Equal(2, Count("petFood"));
            Assert.Equal(100f, Character.GetSavedItemByItemId(Id("petFood")).GetResistanceLeft);
            Walk("Vertical", -1f, () => Player.position.z < 14f);
            Assert.True(Host.StepUntil(() => Vector3.Distance(dog.transform.position, Player.position) < 2f && dog.GetAnimalAction == MyScripts.GameDesign.Creatures.CreatureAction.Idle, 900));

            WalkNorthTo(dog.transform);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Assert.Equal(GameState.PetOptions, GameManager.Instance.GetGameState);
            Hud.PetOptions_Pet();
            Host.Step(90);
            Assert.Equal(52, dog.GetMySavedOwnedData.GetHappiness);
            Assert.Equal(GameState.Playing, GameManager.Instance.GetGameState);

            Hold("petFood");
            WalkNorthTo(house.transform);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Host.Step(90);
            Assert.Equal(25f, house.GetOwnedSaveData.GetHouseFood);
            Assert.Equal(1, Count("petFood"));

            // the ball thrown from the hands: the pet it reaches runs to it, takes it in its mouth and comes back by the player
            Hold("petBall");
            Press(CoreManager.Instance.GetInputData.GetActionAttack);
            PetBallCheck ball = UnityEngine.Object.FindObjectOfType<PetBallCheck>();
            Assert.True(ball.GetComponent<Collider>().bounds.Intersects(dog.GetComponent<Collider>().bounds));
            ball.SendMessage("OnTriggerEnter", dog.GetComponent<Collider>());
            Assert.True(Host.StepUntil(() => dog.PetHasBall, 600));
            Assert.Equal(dog.transform, ball.transform.parent.parent);
            Walk("Vertical", -1f, () => Player.position.z < 10f);
            Assert.True(Host.StepUntil(() => Vector3.Distance(ball.transform.position, Player.position) < 4f && dog.GetAnimalAction == CreatureAction.Idle, 900));
            // by the player it lets the ball go, and fetches the next throw too
            Assert.True(Host.StepUntil(() => !dog.PetHasBall, 300));
            Assert.Null(ball.transform.parent);
            WalkNorthTo(dog.transform);
            Press(CoreManager.Instance.GetInputData.GetActionAttack);
            PetBallCheck next = UnityEngine.Object.FindObjectsOfType<PetBallCheck>().Single(b => b != ball);
            next.SendMessage("OnTriggerEnter", dog.GetComponent<Collider>());
            Assert.True(Host.StepUntil(() => dog.PetHasBall, 600));
            Assert.Equal(dog.transform, next.transform.parent.parent);

            SaveAndContinue();
            Assert.Equal(52, UnityEngine.Object.FindObjectOfType<PetController>().GetMySavedOwnedData.GetHappiness);
            Assert.Equal(25f, GameManager.Instance.GetSavedDataWorld.GetListOfPropsCreated.Single(p => p.IsPetHome).GetHouseFood);
        }

        [Fact]
        public void FarmAnimal_BoughtForItsCoop_IsFedThereAndKeptAfterSaveAndContinue()
        {
            StartNewGame();
            InteractionHandler coop = Build(CreationMainType.Farming, Content.CoopProp, Player.position + new Vector3(0f, 0f, 5f));
            SelectCreation(CreationMainType.Farming, -1);
            Host.StepSeconds(1f);
            GameManager.Instance.CreationModeToggle(false);
            Host.Step();
            AnimalController chick = UnityEngine.Object.FindObjectOfType<AnimalController>();
            Assert.Equal(coop.GetOwnedIdByPlayer, chick.GetMyCreatureOwnedData.GetAnimalHomePropId);

            PickUpAt(4f);
            Hold("chickenFeed");
            WalkNorthTo(coop.transform);
            Press(CoreManager.Instance.GetInputData.GetActionInteraction);
            Host.Step(90);
            Assert.Equal(20f, coop.GetOwnedSaveData.GetHouseFood);
            Assert.Equal(1, Count("chickenFeed"));

            SaveAndContinue();
            Assert.Equal(AnimalIds.Chick, UnityEngine.Object.FindObjectOfType<AnimalController>().GetMyCreatureOwnedData.GetAnimalId);
            Assert.Equal(20f, GameManager.Instance.GetSavedDataWorld.GetListOfPropsCreated.Single(p => p.IsAnimalHome).GetHouseFood);
        }
    }
}
