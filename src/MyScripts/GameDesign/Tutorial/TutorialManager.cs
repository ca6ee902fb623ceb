/*
 * Update polls for the next queued message id and opens it only when none is open and the game is
 * Playing, pausing the game through GameManager first. ShowDirectTutorialMsg opens at once and
 * pushes an open direct message onto _directMessagesBehind. CloseTutorial pops that stack to
 * reopen the covered message. Once the stack is empty, it hides the window and tells GameManager
 * whether the closed message was direct. _isOpen, _openMsg and _showingDirectMsg are shared by all
 * three paths.
 */
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using TMPro;
using UnityEngine;

namespace MyScripts.GameDesign.Tutorial
{
    /// <summary>
    /// Shows tutorial messages. Queued messages open one at a time while the player is playing
    /// (the game pauses for them); direct messages open at once without touching the game state,
    /// each over the one still open, which shows again when the newer one is closed.
    /// The window's close button calls CloseTutorial.
    /// </summary>
    public class TutorialManager : JokerBehaviour
    {
        #region UI
        [Header("======== TUTORIAL WINDOW")]
        [Tooltip("The tutorial window.")]
        [SerializeField] private GameObject _tutorialWindow;
        [Tooltip("Text of the message (localized by its id).")]
        [SerializeField] private TextMeshProUGUI _tutorialText;
        [Tooltip("Dark background behind the window.")]
        [SerializeField] private GameObject _tutorialBackground;
        #endregion

        private readonly Queue<string> _messagesQueue = new Queue<string>();
        /// <summary>
        /// Each entry keeps a covered message's id and background flag, so it reopens exactly as it
        /// was shown.
        /// </summary>
        private readonly Stack<KeyValuePair<string, bool>> _directMessagesBehind = new Stack<KeyValuePair<string, bool>>();
        private KeyValuePair<string, bool> _openMsg;
        private bool _isOpen;
        /// <summary>
        /// Set by whichever path opened the current message. CloseTutorial uses it to decide
        /// whether to pop the stack, and passes it on to GameManager.
        /// </summary>
        private bool _showingDirectMsg;

        public bool IsAnyTutorialOpen => _isOpen;

        public void AddTutorialMessage(string msgId)
        {
            // An id already waiting is skipped, but an id that has already been shown can be
            // queued again.
            if (!_messagesQueue.Contains(msgId)) _messagesQueue.Enqueue(msgId);
        }

        public void ShowDirectTutorialMsg(string msgId, bool showBackground)
        {
            // Only a direct message that is being covered is pushed. An open queued message is
            // replaced and not saved.
            if (_isOpen && _showingDirectMsg) _directMessagesBehind.Push(_openMsg);
            _showingDirectMsg = true;
            Open(msgId, showBackground);
        }

        private void Update()
        {
            if (_isOpen || _messagesQueue.Count == 0 || GameManager.Instance == null) return;
            if (GameManager.Instance.GetGameState != GameState.Playing) return;

            // Cleared so that closing this message is reported as not direct.
            _showingDirectMsg = false;
            GameManager.Instance.Tutorial_PauseGameAndShow();
            Open(_messagesQueue.Dequeue(), true);
        }

        private void Open(string msgId, bool showBackground)
        {
            _isOpen = true;
            _openMsg = new KeyValuePair<string, bool>(msgId, showBackground);
            _tutorialText.text = Language_GetTextById(msgId);
            if (_tutorialBackground != null) _tutorialBackground.SetActive(showBackground);
            _tutorialWindow.SetActive(true);
        }

        public void CloseTutorial()
        {
            if (!_isOpen) return;
            // Popping reopens the covered message instead of closing, so the window stays up until
            // the stack is empty.
            if (_showingDirectMsg && _directMessagesBehind.Count > 0)
            {
                KeyValuePair<string, bool> next = _directMessagesBehind.Pop();
                Open(next.Key, next.Value);
                return;
            }
            _isOpen = false;
            _tutorialWindow.SetActive(false);
            if (_tutorialBackground != null) _tutorialBackground.SetActive(false);
            GameManager.Instance.Tutorial_Close(_showingDirectMsg);
        }
    }
}
