/*
 * Gives every subclass protected shortcuts that go through CoreManager.Instance on each access, so
 * nothing is cached here and CoreManager must exist before any of them is read. Text look-ups go
 * to CoreManager's LanguageData and turn a missing or empty text into a fixed marker. Setters for
 * language, audio and gameplay options forward straight to CoreManager. Input reads fetch the
 * Rewired player and action names from InputData on every call. Key hints choose between a
 * keyboard key name and a gamepad code by whether a gamepad is active.
 */
using MyScripts.GameCore.CoreHelpers;
using MyScripts.GameDesign.ItemSystem;
using Rewired;
using UnityEngine;

namespace MyScripts.GameCore
{
    /// <summary>
    /// Base of the game's behaviours: short hands for what CoreManager holds (game flags, the texts of
    /// the selected language, the volumes and gameplay options) and for the player's input, read from
    /// Rewired by the action names of CoreManager's InputData.
    /// </summary>
    public class JokerBehaviour : MonoBehaviour
    {
        #region Constants
        protected const int SET_ITEM_QUANTITY_TO_ONE = 1;
        #endregion

        #region Game Flags
        /// <summary>
        /// Each flag is looked up on every read, so a subclass sees a change in CoreManager at
        /// once.
        /// </summary>
        protected bool IsMultiplayer => CoreManager.Instance.IsMultiplayer;
        protected bool IsMasterClient => CoreManager.Instance.IsMasterClient;
        protected bool IsGameDemo => CoreManager.Instance.IsGameDemo;
        protected bool IsCheatEnabled => CoreManager.Instance.IsCheatEnabled;
        protected bool IsGamePadActive => CoreManager.Instance.GetGamePadActive;
        /// <summary>
        /// The option is stored as an int; only 1 counts as on, and any other value reads as false.
        /// </summary>
        protected bool GetShowXp => CoreManager.Instance.MiscGetShowXp == 1;
        #endregion

        #region Language
        /// <summary>
        /// Each look-up goes through LanguageData.GetText, which reloads the file when
        /// languageSelected differs from the loaded language. A language change therefore shows on
        /// the next text read, with no call needed here.
        /// </summary>
        private static LanguageData Language => CoreManager.Instance.GetLanguageInfo;

        protected int LanguageCurrent => Language.languageSelected;

        protected void Language_CallGlobalChange(int languageId) => CoreManager.Instance.Language_SetChange(languageId);

        /// <summary>
        /// A null or empty result becomes the marker, so a missing id shows on screen as "NO TEXT
        /// ID" instead of a blank.
        /// </summary>
        protected string Language_GetTextById(string txtId) => TextOrMarker(Language.Language_GetText(txtId), "NO TEXT ID");

        /// <summary>
        /// The prefix is added only when a name was found. A missing id gives the plain marker "NO
        /// ITEM TEXT ID", not "SUPER NO ITEM TEXT ID".
        /// </summary>
        protected string Language_GetItemName(string txtId, bool isSuperSeed = false)
        {
            string response = Language.Language_GetItemNameText(txtId);

            if (isSuperSeed && !string.IsNullOrEmpty(response))
            {
                response = "SUPER " + response;
            }

            return TextOrMarker(response, "NO ITEM TEXT ID");
        }

        protected string Language_GetItemDescription(string txtId) => TextOrMarker(Language.Language_GetItemDescriptionText(txtId), "NO ITEM DESCR ID");
        protected string Language_GetQuestName(string txtId) => TextOrMarker(Language.Language_GetQuestNameText(txtId), "NO QUEST TEXT ID");
        protected string Language_GetQuestDescription(string txtId) => TextOrMarker(Language.Language_GetQuestDescriptionText(txtId), "NO QUEST DESCR ID");
        /// <summary>
        /// The enum member's name, from ToString, is the character key under "npcs" in the language
        /// file, so renaming a member breaks its texts.
        /// </summary>
        protected string Language_GetNpc(CharacterIds npcId, string txtId) => TextOrMarker(Language.Language_GetNpcText(npcId.ToString(), txtId), "NO NPC TEXT ID");
        protected string Language_GetDialogues(string txtId) => TextOrMarker(Language.Language_GetDialogueText(txtId), "NO DIALOGUE TEXT ID");
        protected string Language_GetCreationPropsName(string txtId) => TextOrMarker(Language.Language_GetCreationPropsNameText(txtId), "NO CREATION TEXT ID");
        protected string Language_GetCreationPropsDetails(string txtId) => TextOrMarker(Language.Language_GetCreationPropsDetailsText(txtId), "NO CREATION DETAILS ID");
        protected string Language_GetSkills(string txtId) => TextOrMarker(Language.Language_GetSkillText(txtId), "NO SKILL TEXT ID");
        /// <summary>
        /// As with the characters, the season's member name is the key under "seasons".
        /// </summary>
        protected string Language_GetSeason(Season season) => TextOrMarker(Language.Language_GetSeasonText(season.ToString()), "NO SEASON TEXT ID");
        protected string Language_GetPoi(string txtId) => TextOrMarker(Language.Language_GetPoiText(txtId), "NO POI TEXT ID");

        /// <summary>
        /// Both null and "" count as missing: TextOrMarker("", "NO SKILL TEXT ID") returns the
        /// marker, while "Fishing" is returned as it is.
        /// </summary>
        private static string TextOrMarker(string text, string marker) => string.IsNullOrEmpty(text) ? marker : text;
        #endregion

        #region Audio
        protected float GetAudioOverallVolume => CoreManager.Instance.AudioGetVolumeOverall;
        protected float GetAudioMusicVolume => CoreManager.Instance.AudioGetVolumeMusic;
        protected float GetAudioSfxVolume => CoreManager.Instance.AudioGetVolumeSfx;

        protected void Audio_CallGlobalChange(float volOverall, float volMusic, float volSfx) => CoreManager.Instance.Audio_SetChange(volOverall, volMusic, volSfx);
        #endregion

        #region Gameplay Settings
        protected void Misc_SettingsUpdated(int showXp, int autoItemDrag, int hourFormat, int onlineRegion, int autoSave, int tutorialEnabled, int vehicleControlType, int invertScroll)
        {
            CoreManager.Instance.MiscSettings_SetSavedData(showXp, autoItemDrag, hourFormat, onlineRegion, autoSave, tutorialEnabled, vehicleControlType, invertScroll);
        }

        protected void Misc_OnlineRegionOnly(int onlineRegion) => CoreManager.Instance.MiscSettings_SetOnlineRegionOnly(onlineRegion);
        #endregion

        #region Input
        private static InputData Keys => CoreManager.Instance.GetInputData;
        /// <summary>
        /// Fetched anew on every input read, using InputData's player id.
        /// </summary>
        private static Player InputPlayer => ReInput.players.GetPlayer(Keys.GetRewiredPlayerId);

        /// <summary>
        /// GetButtonDown is true only on the frame the button goes down, so holding the button
        /// fires the action once.
        /// </summary>
        protected bool KeyInputInteraction => InputPlayer.GetButtonDown(Keys.GetActionInteraction);
        protected bool KeyInputAttack => InputPlayer.GetButtonDown(Keys.GetActionAttack);
        /// <summary>
        /// GetButton stays true on every frame the button is held, which is what running needs.
        /// </summary>
        protected bool KeyInputRun => InputPlayer.GetButton(Keys.GetActionRun);
        protected bool KeyInputCancel => InputPlayer.GetButtonDown(Keys.GetActionCancel);
        /// <summary>
        /// GetButtonUp is true only on the frame the button is released, so it can tell a release
        /// of Cancel apart from a press.
        /// </summary>
        protected bool KeyInputCancelUp => InputPlayer.GetButtonUp(Keys.GetActionCancel);
        protected bool KeyDeleteInput => InputPlayer.GetButtonDown(Keys.GetActionDelete);
        protected bool KeyInputCreation => InputPlayer.GetButtonDown(Keys.GetActionCreation);
        protected bool KeyInputRotateBuilding => InputPlayer.GetButtonDown(Keys.GetActionRotateBuilding);
        protected bool KeyCameraRotateActivationUp => InputPlayer.GetButtonUp(Keys.GetActionCameraRotateActivation);
        protected bool KeyRebaseObj => InputPlayer.GetButtonDown(Keys.GetActionRebase);

        protected bool KeyQuickSlot1 => KeyQuickSlot(1);
        protected bool KeyQuickSlot2 => KeyQuickSlot(2);
        protected bool KeyQuickSlot3 => KeyQuickSlot(3);
        protected bool KeyQuickSlot4 => KeyQuickSlot(4);
        protected bool KeyQuickSlot5 => KeyQuickSlot(5);
        protected bool KeyQuickSlot6 => KeyQuickSlot(6);
        protected bool KeyQuickSlot7 => KeyQuickSlot(7);
        protected bool KeyQuickSlot8 => KeyQuickSlot(8);
        protected bool KeyQuickSlot9 => KeyQuickSlot(9);

        /// <summary>
        /// The slot number is turned into the action name by InputData, so slot 4 reads the action
        /// "QuickSlot4" with the default prefix.
        /// </summary>
        private static bool KeyQuickSlot(int slot) => InputPlayer.GetButtonDown(Keys.GetActionQuickSlot(slot));

        /// <summary>
        /// The wheel's move this frame (0 when it did not move), turned round when the gameplay
        /// option "invert scroll" is on.
        /// </summary>
        protected float KeyScrollWheel
        {
            get
            {
                float scroll = InputPlayer.GetAxis(Keys.GetActionScrollWheel);
                // With invert scroll at 1, a wheel move of 0.1 comes back as -0.1. Any other
                // option value leaves the sign as it is, and 0 stays 0 either way.
                return CoreManager.Instance.MiscGetInvertScroll == 1 ? -scroll : scroll;
            }
        }

        protected float KeyInputHorizontalAxis => InputPlayer.GetAxis(Keys.GetActionHorizontal);
        protected float KeyInputVerticalAxis => InputPlayer.GetAxis(Keys.GetActionVertical);
        /// <summary>
        /// The menu navigation axis, read from its own action rather than from the move axes.
        /// </summary>
        protected float KeyInputHorizontalPad => InputPlayer.GetAxis(Keys.GetActionUiHorizontal);
        #endregion

        #region Key Hints
        // What a hint shows for an action: the keyboard key's name, or with a gamepad the glyph of
        // the controller in use (CoreManager's gamepad sprite keys).
        protected string GetKeyNameSprite_Interaction => GetKeyNameSprite(Keys.GetKeyNameInteraction, Keys.GetGamepadCodeInteraction);
        protected string GetKeyNameSprite_Rebase => GetKeyNameSprite(Keys.GetKeyNameRebase, Keys.GetGamepadCodeRebase);
        protected string GetKeyNameSprite_Rotate => GetKeyNameSprite(Keys.GetKeyNameRotate, Keys.GetGamepadCodeRotate);
        protected string GetKeyNameSprite_Build => GetKeyNameSprite(Keys.GetKeyNameBuild, Keys.GetGamepadCodeBuild);

        /// <summary>
        /// With a gamepad active, the code goes to CoreManager, which returns the hint for the
        /// controller in use. Otherwise the keyboard key name is returned as it is, for example "E"
        /// for the interaction by default.
        /// </summary>
        private string GetKeyNameSprite(string keyName, string gamepadCode)
        {
            return IsGamePadActive ? CoreManager.Instance.GetTextByGamepadCode(gamepadCode) : keyName;
        }
        #endregion
    }
}
