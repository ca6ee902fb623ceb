using System.IO;
using System.Linq;
using Example;
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProfileJobsTests : EngineTest
    {
        private static CharacterData NewCharacter(string name)
        {
            PlayerManager profiles = PlayerManager.Instance;
            var character = new CharacterData(profiles.GetNumberOfSkills, profiles.GetNumberOfBuffers,
                profiles.GetXpCharacterPerLevel, profiles.GetXpSkillPerLevel);
            character.SetCharacterName(name);
            return character;
        }

        private static string SlotText(string field, int slot)
            => ((TextMeshProUGUI[])Wire.Get(Object.FindObjectOfType<MainMenu>(), field))[slot].text;

        [Fact]
        public void SavedProfile_IsListedWithItsLevelAfterARestart()
        {
            Boot();
            CharacterData hero = NewCharacter("Mara");
            hero.AddXpPoint(PlayerManager.Instance.GetXpCharacterPerLevel * 2, SkillType.Fishing);
            PlayerManager.Instance.SetupNewGamePlayer(hero, GameMode.normal, true, false, "Farm", "Town", "Region", 0);
            PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData.AddOrRemoveCoins(75);
            PlayerManager.Instance.SaveGame(true);

            Assert.Equal(2, Directory.GetFiles(DataPath, "0__SP_*").Length);
            Restart();

            Assert.Equal("Mara", SlotText("uiSpProfileNames", 0));
            Assert.Equal(hero.GetLevel.ToString(), SlotText("uiSpPlayerLevel", 0));
            Assert.Equal("New Game", SlotText("uiSpProfileNames", 1));
            SaveDataPlayer listed = PlayerManager.Instance.GetTempSpSavedPlayerData[0];
            Assert.Equal(hero.GetCoins, listed.GetCharacterData.GetCoins);
            Assert.Equal("Farm", PlayerManager.Instance.GetTempSpSavedWorldData[0].GetPropertyName);
        }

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
