/*
 * Keeps the UI usable with a gamepad. It follows GamepadPlatformSetter: when the player moves
 * between the gamepad and the mouse/keyboard or touch it tells the game (CoreManager, GameManager,
 * the cursor) and raises OnUsingGamepadChange, and on the way to the gamepad it gives the focus
 * back to the newest open window. Windows register their UiButtonFocus here, so the helper knows
 * which one is on top. Each frame it also passes the gamepad window buttons to the current gamepad
 * window (GamepadWindowActions).
 */
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameCore.GamepadWindow;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public class UiGamePadHelper : MonoBehaviour
    {
        #region Static Inicialization
        public static UiGamePadHelper Instance { get; private set; }

        /// <summary>
        /// Raised with true when the player starts using a gamepad and with false when they leave it.
        /// </summary>
        public static Action<bool> OnUsingGamepadChange;
        #endregion

        #region Focus By Game State
        [Serializable]
        public class GameStateFocus
        {
            [Tooltip("The game state this focus is for.")]
            public GameState gameState;
            [Tooltip("Object to focus; if it is not selectable itself, its first active selectable child is focused.")]
            public GameObject focusOn;
        }

        [Header("======== FOCUS BY GAME STATE")]
        [Tooltip("What the gamepad focuses when the game asks for the focus of a game state.")]
        [SerializeField] private GameStateFocus[] _gameStateFocus;
        #endregion

        #region Gamepad Window Buttons
        /// <summary>
        /// Keys of the buttons passed to the current gamepad window. The Rewired action of each is
        /// named "GamepadWindow" + key, e.g. "GamepadWindowX".
        /// </summary>
        private static readonly string[] WindowButtonKeys = { "A", "B", "X", "Y", "LT", "RT" };
        private const string WindowActionPrefix = "GamepadWindow";
        private const int LocalPlayerId = 0;
        #endregion

        #region Data
        [Header("======== STATE")]
        [Tooltip("Is the gamepad the input in use?")]
        [SerializeField, ReadOnly] private bool _usingGamepad;

        /// <summary>
        /// Focus components of the open windows, the newest last.
        /// </summary>
        private readonly List<UiButtonFocus> _uiButtonFocusList = new List<UiButtonFocus>();
        #endregion

        #region Unity Functions
        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
        }

        private void OnEnable()
        {
            GamepadPlatformSetter.OnGamepadPlatformChanged += OnPlatformChanged;
        }

        private void OnDisable()
        {
            GamepadPlatformSetter.OnGamepadPlatformChanged -= OnPlatformChanged;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void Start()
        {
            // The input may have changed before this helper existed: the game takes the current one.
            SetGameUsingGamepad(GamepadPlatformSetter.UsingGamepad);
        }

        private void Update()
        {
            GamepadWindowActions currentWindow = GamepadWindowActions.CurrentWindow;
            if (currentWindow == null)
            {
                return;
            }

            Rewired.Player player = ReInput.players.GetPlayer(LocalPlayerId);
            for (int i = 0; i < WindowButtonKeys.Length; i++)
            {
                if (player.GetButtonDown(WindowActionPrefix + WindowButtonKeys[i]))
                {
                    currentWindow.PressButton(WindowButtonKeys[i]);
                    return; // One button per frame: the action may close the window or open another.
                }
            }
        }
        #endregion

        #region Input Change
        private void OnPlatformChanged(Platform platform)
        {
            bool usingGamepad = GamepadPlatformSetter.UsingGamepad;
            if (usingGamepad == _usingGamepad)
            {
                return; // e.g. one gamepad family to another: the UI stays in gamepad mode.
            }

            SetGameUsingGamepad(usingGamepad);

            if (GameManager.Instance != null)
            {
                // While playing the cursor stays hidden; in menus the mouse needs it.
                GameManager.Instance.CursorToggle(GameManager.Instance.GetGameState != GameState.Playing);
            }
            else
            {
                CheckControllerCursor();
            }

            if (usingGamepad)
            {
                FocusNewestWindow();
            }

            OnUsingGamepadChange?.Invoke(usingGamepad);
        }

        /// <summary>
        /// Passes the input mode to the game's own gamepad flags.
        /// </summary>
        private void SetGameUsingGamepad(bool usingGamepad)
        {
            _usingGamepad = usingGamepad;

            if (CoreManager.Instance != null)
            {
                CoreManager.Instance.SetGamePad(usingGamepad);
            }

            if (GameManager.Instance != null)
            {
                GameManager.Instance.GamePadActiveToggle(usingGamepad);
            }
        }

        /// <summary>
        /// Hides and locks the mouse cursor while a gamepad is used, and shows it otherwise.
        /// </summary>
        public void CheckControllerCursor()
        {
            bool showCursor = !GamepadPlatformSetter.UsingGamepad;
            Cursor.visible = showCursor;
            Cursor.lockState = showCursor ? CursorLockMode.None : CursorLockMode.Locked;
        }
        #endregion

        #region Focus
        public void AddUiButtonFocus(UiButtonFocus buttonFocus)
        {
            // A window registered again (enabled once more) becomes the newest.
            _uiButtonFocusList.Remove(buttonFocus);
            _uiButtonFocusList.Add(buttonFocus);
        }

        public void RemoveUiButtonFocus(UiButtonFocus buttonFocus)
        {
            _uiButtonFocusList.Remove(buttonFocus);
        }

        /// <summary>
        /// Selects the object for gamepad navigation. Does nothing without a gamepad, since the mouse
        /// needs no selected element.
        /// </summary>
        public void SetFocus(GameObject objectToFocus)
        {
            if (!GamepadPlatformSetter.UsingGamepad)
            {
                return;
            }

            Select(objectToFocus);
        }

        /// <summary>
        /// Selects the object while the touch controls are in use.
        /// </summary>
        public void SetTouchFocus(GameObject objectToFocus)
        {
            if (!GamepadPlatformSetter.UsingTouchpad)
            {
                return;
            }

            Select(objectToFocus);
        }

        /// <summary>
        /// Focuses what is set for the game state; with nothing set (or nothing active there), the
        /// newest open window takes the focus again.
        /// </summary>
        public void SetFocusForGameState(GameState gameState)
        {
            for (int i = 0; i < _gameStateFocus.Length; i++)
            {
                if (_gameStateFocus[i].gameState != gameState)
                {
                    continue;
                }

                GameObject target = GetSelectableObject(_gameStateFocus[i].focusOn);
                if (target != null)
                {
                    SetFocus(target);
                    return;
                }
            }

            FocusNewestWindow();
        }

        private void FocusNewestWindow()
        {
            for (int i = _uiButtonFocusList.Count - 1; i >= 0; i--)
            {
                UiButtonFocus buttonFocus = _uiButtonFocusList[i];
                if (buttonFocus == null)
                {
                    _uiButtonFocusList.RemoveAt(i); // destroyed without being disabled first
                    continue;
                }

                if (buttonFocus.gameObject.activeInHierarchy)
                {
                    buttonFocus.SetFocus();
                    return;
                }
            }
        }

        private static GameObject GetSelectableObject(GameObject root)
        {
            if (root == null || !root.activeInHierarchy)
            {
                return null;
            }

            if (root.GetComponent<Selectable>() != null)
            {
                return root;
            }

            Selectable child = root.GetComponentInChildren<Selectable>();
            return child != null ? child.gameObject : null;
        }

        private static void Select(GameObject objectToFocus)
        {
            if (objectToFocus == null || !objectToFocus.activeInHierarchy || EventSystem.current == null)
            {
                return;
            }

            EventSystem.current.SetSelectedGameObject(objectToFocus);
        }
        #endregion
    }
}
