/*
 * Checks start-up and core services through the engine host. Booting loads the language and labels
 * every profile slot as a new game. The settings chosen on the first run are read back unchanged
 * after a restart. Steam's failed connection is retried and logged, and the copy stays unmarked.
 * The mouse wheel moves only active scrollbars, clamped to 0..1, in a direction the saved misc
 * settings can flip.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Platforms;
using MyScripts.Utilities;
using Example;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CoreJobsTests : EngineTest
    {
        [Fact]
        public void Boot_LoadsTheLanguageAndShowsEmptySlotsAsNewGame()
        {
            Boot();

            Assert.True(CoreManager.Instance.LanguageLoaded);
            var slots = (TextMeshProUGUI[])Wire.Get(Object.FindObjectOfType<MainMenu>(), "uiSpProfileNames");
            Assert.All(slots, slot => Assert.Equal("New Game", slot.text));
        }

        [Fact]
        public void FirstRunSettingsDefaults_SurviveTheSecondStart()
        {
            Boot();
            // Time is given for the first-run defaults to be set before they are read; the same
            // wait follows the restart.
            Host.StepSeconds(2.5f);
            int showXp = CoreManager.Instance.MiscGetShowXp;
            int tutorial = CoreManager.Instance.MiscGetTutorialEnabled;

            Restart();
            Host.StepSeconds(2.5f);

            Assert.Equal(showXp, CoreManager.Instance.MiscGetShowXp);
            Assert.Equal(tutorial, CoreManager.Instance.MiscGetTutorialEnabled);
        }

        [Fact]
        public void Steam_NeverConnectsAndTheCopyIsNeverMarkedOriginal()
        {
            int retries = 0;
            // Each failed Steam attempt is counted by its log text. Twelve seconds of stepping
            // must show at least two attempts, so a failed connection is retried rather than given
            // up.
            Application.logMessageReceived += (text, stack, type) => { if (text.StartsWith("Steam could not connect")) retries++; };
            Boot();
            Host.StepSeconds(12f);

            Assert.False(PlatformManager.Instance.IsOriginalCopy);
            Assert.True(retries >= 2);
        }

        [Fact]
        public void MouseWheel_ScrollsActiveBarsOnlyAndFollowsTheInvertSetting()
        {
            Boot();
            Scrollbar shown = new GameObject("Shown").AddComponent<Scrollbar>();
            Scrollbar hidden = new GameObject("Hidden").AddComponent<Scrollbar>();
            hidden.gameObject.SetActive(false);
            shown.value = 0.5f;
            var wheel = new GameObject("Wheel").AddComponent<UiMouseScrollWheel>();
            Wire.Set(wheel, "_uiScrollBars", new[] { shown, hidden });

            // With the wheel axis at 0.3, the shown bar moves from 0.5 to 0.8 in one step. The
            // next step would reach 1.1, so the value is clamped to 1.
            Host.SetAxis("ScrollWheel", 0.3f);
            Host.Step();
            Assert.Equal(0.8f, shown.value, 3);
            Host.Step();
            Assert.Equal(1f, shown.value);
            // The inactive bar is skipped and keeps its default of 0.
            Assert.Equal(0f, hidden.value);

            // With these misc settings the wheel direction flips, so the same 0.3 of wheel moves
            // the bar back from 1 to 0.7.
            CoreManager.Instance.MiscSettings_SetSavedData(1, 1, 0, 0, 1, 1, 0, 1);
            Host.Step();
            Assert.Equal(0.7f, shown.value, 3);
        }
    }
}
