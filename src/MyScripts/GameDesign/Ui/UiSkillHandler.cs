/*
 * Handles one skill button and its star buttons in the skills panel, passing clicks to PlayerHud
 * with this button's skill id. With a gamepad, OnClickSkill moves focus to the star row, enlarges
 * the button and pushes a window onto a gamepad stack shared by all instances. It also makes
 * FocusSkill the B button action. FocusSkill restores the scale and focus and pops that window.
 */
using GamepadWindow = MyScripts.GameCore.GamepadWindow;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace MyScripts.GameDesign.Ui
{
    [System.Serializable]
    public class UiSkillsData
    {
        [Header("======== DETAILS")]
        [SerializeField] public UiSkillHandler[] skillHandlers;
        [SerializeField] public Image[] skillXpBars;
        [SerializeField] public TextMeshProUGUI[] skillXpProgress;
        [SerializeField] public TextMeshProUGUI skillDetailLevel;
        [SerializeField] public TextMeshProUGUI skillDetailDescription;
    }
    
    public class UiSkillHandler : JokerBehaviour
    {
        [SerializeField]
        private PlayerHud playerHud;
        [SerializeField]
        private int uiSkillId;
        [SerializeField]
        private Image[] uiSkillStars;
        [SerializeField]
        private Button[] uiSkillStarsButton;
        [SerializeField]
        private Button uiStarFocus;

        private RectTransform _rectTransform;
        private Button _skillButton;
        private Vector3 _originalScale;

        /// <summary>
        /// Static, so every skill button shares this one stack entry, and the last clicked button's
        /// FocusSkill is the B action.
        /// </summary>
        private static GamepadWindow.GamepadWindowActions gamepadWindow = new GamepadWindow.GamepadWindowActions();
        public static void ClearWindowStack()
        {
            gamepadWindow.RemoveFromStack();
        }

        public void Start()
        {
            _skillButton = GetComponent<Button>();
            _rectTransform = GetComponent<RectTransform>();
            // Cached so FocusSkill can restore the exact size. OnClickSkill and FocusSkill rely on
            // Start having run.
            _originalScale = _rectTransform.localScale;
        }

        public void SelectSkill()
        {
            playerHud.SkillSelect(uiSkillId);
        }

        public void SelectStar(int idStar)
        {
            playerHud.SkillStarSelect(uiSkillId, idStar);
        }

        public void StarUnlock(int starLevel)
        {
            uiSkillStars[starLevel].color = Color.white;
        }

        public void PlayHighlight()
        {
            playerHud.GetAudioHighlight.Play();
        }

        public void OnClickSkill()
        {
            if (GameManager.Instance.IsAnyTutorialOpen)
            {
                return;
            }

            // This is only usable with a gamepad
            if (!GamepadPlatformSetter.UsingGamepad)
            {
                return;
            }

            uiStarFocus.Select();
            // Scales from the stored original, so repeated clicks do not compound, e.g. a scale of
            // 1 becomes 1.05.
            _rectTransform.localScale = _originalScale * 1.05f;
            
            if (GamepadPlatformSetter.UsingGamepad)
            {
                gamepadWindow.AddToStack();
                gamepadWindow.BPressedEvent = FocusSkill;
            }
        }

        public void FocusSkill()
        {
            _rectTransform.localScale = _originalScale;
            _skillButton.Select();
            ClearWindowStack();
        }
    }
}
