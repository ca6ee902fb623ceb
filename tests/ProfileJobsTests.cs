/*
 * Writes text that is not a profile into the save file read for slot 0, then boots and counts
 * logged errors; the menu must list that slot as a new game, and at least one error must have been
 * logged along the way.
 */
using System.IO;
using Example;
using MyScripts.GameDesign.GameLogic;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProfileJobsTests : EngineTest
    {
        private static string SlotText(string field, int slot)
            => ((TextMeshProUGUI[])Wire.Get(Object.FindObjectOfType<MainMenu>(), field))[slot].text;

        [Fact]
        public void CorruptedProfile_IsListedAsEmpty()
        {
            File.WriteAllText(Path.Combine(DataPath, "0__SP_Player"), "not a profile");
            int errors = 0;
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error) errors++; };

            Boot();

            Assert.Equal("New Game", SlotText("uiSpProfileNames", 0));
            Assert.True(errors >= 1);
        }
    }
}
