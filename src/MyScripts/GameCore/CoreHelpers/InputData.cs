/*
 * Holds, as serialized Inspector settings, the Rewired player id, the action names and the hint
 * texts, and exposes each one through a read-only getter. JokerBehaviour fetches this object from
 * CoreManager on every input or hint read. It passes the player id to ReInput.players.GetPlayer,
 * the action names to that player's button and axis queries, and the gamepad codes to
 * CoreManager.GetTextByGamepadCode. Nothing in this class changes the fields at run time; the
 * getters only return them, apart from the quick slot name, which is built on each call.
 */
using System;
using UnityEngine;

namespace MyScripts.GameCore.CoreHelpers
{
    /// <summary>
    /// What the game's input reads: the Rewired player and the names of its actions (JokerBehaviour's
    /// Key... members ask Rewired for these by name), and what the on-screen hints show for a few of
    /// them (a keyboard key name, or a gamepad code that CoreManager turns into the controller's glyph).
    /// </summary>
    [Serializable]
    public class InputData
    {
        #region Rewired
        /// <summary>
        /// JokerBehaviour hands this id to ReInput.players.GetPlayer on every input read, so it
        /// picks which Rewired player's buttons and axes the whole game listens to.
        /// </summary>
        [Header("======== REWIRED")]
        [Tooltip("The Rewired player whose actions the game reads.")]
        [SerializeField] private int _rewiredPlayerId;

        public int GetRewiredPlayerId => _rewiredPlayerId;
        #endregion

        #region Actions
        /// <summary>
        /// Each string must match an action name of the Rewired setup exactly, because
        /// JokerBehaviour passes it by name to GetButtonDown, GetButton, GetButtonUp or GetAxis.
        /// The values after = are only the defaults of a new instance; Unity keeps the values
        /// serialized in the scene or prefab over them.
        /// </summary>
        [Header("======== ACTION NAMES")]
        [Tooltip("Interact with what is in front of the player; also continues chats.")]
        [SerializeField] private string _actionInteraction = "Interaction";
        [Tooltip("Attack or use the tool in hands; also skips the chat letters.")]
        [SerializeField] private string _actionAttack = "Attack";
        /// <summary>
        /// Read with GetButton (held every frame) rather than GetButtonDown, which is what makes it
        /// work while held.
        /// </summary>
        [Tooltip("Run while held; in the inventory it makes a drop take the whole stack.")]
        [SerializeField] private string _actionRun = "Run";
        [Tooltip("Cancel / go back.")]
        [SerializeField] private string _actionCancel = "Cancel";
        [Tooltip("Delete the selected inventory item.")]
        [SerializeField] private string _actionDelete = "Delete";
        [Tooltip("Open or leave the creation (build) mode.")]
        [SerializeField] private string _actionCreation = "Creation";
        [Tooltip("Rotate the building being placed.")]
        [SerializeField] private string _actionRotateBuilding = "RotateBuilding";
        [Tooltip("Held to rotate the camera.")]
        [SerializeField] private string _actionCameraRotateActivation = "CameraRotateActivation";
        [Tooltip("Rebase (move) the prop in front of the player.")]
        [SerializeField] private string _actionRebase = "Rebase";
        /// <summary>
        /// Only a prefix is stored; the nine quick slot action names in Rewired must be this prefix
        /// plus the digits 1 to 9.
        /// </summary>
        [Tooltip("Quick slot actions are this name followed by the slot number, 1 to 9.")]
        [SerializeField] private string _actionQuickSlotPrefix = "QuickSlot";
        [Tooltip("Mouse scroll wheel axis.")]
        [SerializeField] private string _actionScrollWheel = "ScrollWheel";
        [Tooltip("Horizontal move axis (left stick / keys).")]
        [SerializeField] private string _actionHorizontal = "Horizontal";
        [Tooltip("Vertical move axis (left stick / keys).")]
        [SerializeField] private string _actionVertical = "Vertical";
        /// <summary>
        /// Read through KeyInputHorizontalPad as an axis value, separate from the move axes above.
        /// </summary>
        [Tooltip("Horizontal axis of the gamepad's menu navigation (sliders, selectors).")]
        [SerializeField] private string _actionUiHorizontal = "UIHorizontal";

        public string GetActionInteraction => _actionInteraction;
        public string GetActionAttack => _actionAttack;
        public string GetActionRun => _actionRun;
        public string GetActionCancel => _actionCancel;
        public string GetActionDelete => _actionDelete;
        public string GetActionCreation => _actionCreation;
        public string GetActionRotateBuilding => _actionRotateBuilding;
        public string GetActionCameraRotateActivation => _actionCameraRotateActivation;
        public string GetActionRebase => _actionRebase;
        /// <summary>
        /// Joins the prefix and the number with no range check: slot 3 with the default prefix
        /// gives "QuickSlot3". JokerBehaviour asks only for slots 1 to 9.
        /// </summary>
        public string GetActionQuickSlot(int slot) => _actionQuickSlotPrefix + slot;
        public string GetActionScrollWheel => _actionScrollWheel;
        public string GetActionHorizontal => _actionHorizontal;
        public string GetActionVertical => _actionVertical;
        public string GetActionUiHorizontal => _actionUiHorizontal;
        #endregion

        #region Key Hints
        /// <summary>
        /// Shown as they are while the keyboard is in use; JokerBehaviour picks these or the
        /// gamepad codes below by whether a gamepad is active.
        /// </summary>
        [Header("======== KEY HINTS (keyboard)")]
        [Tooltip("Key name shown for the interaction.")]
        [SerializeField] private string _keyNameInteraction = "E";
        [Tooltip("Key name shown for the rebase.")]
        [SerializeField] private string _keyNameRebase = "F";
        [Tooltip("Key name shown for rotating a building.")]
        [SerializeField] private string _keyNameRotate = "R";
        [Tooltip("Key name shown for the creation (build) mode.")]
        [SerializeField] private string _keyNameBuild = "B";

        /// <summary>
        /// Never shown as they are: each code goes through CoreManager.GetTextByGamepadCode, which
        /// returns the text for the controller in use. Each code therefore has to match a key that
        /// look-up knows.
        /// </summary>
        [Header("======== KEY HINTS (gamepad)")]
        [Tooltip("Gamepad code of the interaction, a replace key of the GamepadSpriteKeys table.")]
        [SerializeField] private string _gamepadCodeInteraction = "[interaction]";
        [Tooltip("Gamepad code of the rebase.")]
        [SerializeField] private string _gamepadCodeRebase = "[rebase]";
        [Tooltip("Gamepad code for rotating a building.")]
        [SerializeField] private string _gamepadCodeRotate = "[rotate]";
        [Tooltip("Gamepad code of the creation (build) mode.")]
        [SerializeField] private string _gamepadCodeBuild = "[build]";

        public string GetKeyNameInteraction => _keyNameInteraction;
        public string GetKeyNameRebase => _keyNameRebase;
        public string GetKeyNameRotate => _keyNameRotate;
        public string GetKeyNameBuild => _keyNameBuild;
        public string GetGamepadCodeInteraction => _gamepadCodeInteraction;
        public string GetGamepadCodeRebase => _gamepadCodeRebase;
        public string GetGamepadCodeRotate => _gamepadCodeRotate;
        public string GetGamepadCodeBuild => _gamepadCodeBuild;
        #endregion
    }
}
