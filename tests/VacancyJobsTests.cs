// The vacancy house from the start: built in build mode, a guest checks in on a night's roll, pays the rent each night of
// the stay and checks out on another night's roll; after it nobody pays.
using Example;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Tourists;
using MyScripts.GameDesign.VacancySystem;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class VacancyJobsTests : EngineTest
    {
        [Fact]
        public void VacancyGuest_ChecksInOnANightsRoll_PaysEachNightOfTheStay_ChecksOut_ThenNobodyPays()
        {
            StartNewGame();
            Host.StepSeconds(2.5f);
            InteractionHandler house = TradeJobsTests.Build(CreationMainType.Shops, Content.VacancyHouseProp, Player.position + new Vector3(6f, 0f, 4f));
            PropSaveData rented = house.GetOwnedSaveData;
            int rent = Object.FindObjectOfType<VacancyHouseManager>().GetRentPayment;

            // The nights' rolls repeat from run to run: with this seed the guest comes and leaves before the festival holds the
            // clock on day 5.
            Random.InitState(16);
            int coins;
            do
            {
                coins = Character.GetCoins;
                PassMidnight();
                Assert.Equal(coins, Character.GetCoins);
            } while (!rented.IsGuestInside);
            TouristInVacancyHouse guest = Object.FindObjectOfType<TouristInVacancyHouse>();
            Assert.Equal(house.transform.position, guest.transform.position);
            Assert.NotNull(((Renderer)Wire.Get(guest, "graphics_Shirt")).material.mainTexture);

            int nights = 0;
            do
            {
                coins = Character.GetCoins;
                PassMidnight();
                Assert.Equal(coins + rent, Character.GetCoins);
                nights++;
            } while (rented.IsGuestInside);
            Assert.True(nights > 1);
            Assert.False(guest.gameObject.activeSelf);

            coins = Character.GetCoins;
            PassMidnight();
            Assert.Equal(coins, Character.GetCoins);
        }
    }
}
