/*
 * Drives how a UI button looks. It swaps the button and icon sprites, scales them by 5% on
 * highlight, and tints the icon. The first call to GetReferences captures the original scale,
 * sprites and colour so the button can be restored later. Buttons in a group share one array:
 * UiSelect first unselects every member, then marks itself selected, and a selected button keeps
 * its hover look when unhighlighted. The touch variants skip some or all sprite and icon changes
 * while GamepadPlatformSetter.UsingTouchpad is true. ButtonEnable sets the disabled flag, which
 * stops hover sprites from replacing the disabled sprite.
 */
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    public class UiButtonAnimator : MonoBehaviour
    {
        /// <summary>
        /// Read only in OnEnable, so a true value selects the button each time OnEnable runs past
        /// its early return.
        /// </summary>
        [Header("======== SETTINGS")] [Tooltip("If true, the button will start as default in UI.")] [SerializeField]
        bool _startSelected;

        /// <summary>
        /// When true, OnDisable keeps the current visuals, and after the first enable OnEnable
        /// returns before selecting again.
        /// </summary>
        [Tooltip("Useful for menus that can't be changed if this gameObject is disabled.")] [SerializeField]
        bool _doNotUnselectOnDisable;

        /// <summary>
        /// Required: GetReferences reads its sprite without a null check, and every visual method
        /// goes through GetReferences.
        /// </summary>
        [SerializeField] Image _buttonImageOnHover;
        [SerializeField] Sprite _buttonHoverSprite;
        [SerializeField] Sprite _buttonDisabledSprite;
        /// <summary>
        /// Changed only by ButtonEnable; while true, select and highlight leave the button sprite
        /// as it is, so the disabled sprite stays visible.
        /// </summary>
        [ReadOnly] [SerializeField] bool _buttonDisabled;

        [Header("======== BUTTON")] [Tooltip("Increase size if highlight.")] [SerializeField]
        bool _increaseBtnSize = true;

        [Header("======== ICON")] [Tooltip("Increase size if highlight.")] [SerializeField]
        bool _increaseIconSize;

        /// <summary>
        /// Optional: each icon step in select, highlight and unhighlight is skipped when this is
        /// null.
        /// </summary>
        [SerializeField] Image _iconImage;
        [SerializeField] Sprite _iconNewSprite;
        [SerializeField] Color _iconSelectedColor;
        [SerializeField] Color _iconDisabledColor;
        [Tooltip("Show or hide the icon for controllers?")] [SerializeField]
        bool _showIcon;
        [Tooltip("Change the icon sprite on selected?")] [SerializeField]
        bool _iconSelChangeSprite;
        [Tooltip("Change the icon color on selected?")] [SerializeField]
        bool _iconSelChangeColor;
        [Tooltip("Change the icon color if button is not interactable")] [SerializeField]
        bool _changeColorOnDisable;

        [Header("======== GROUP SELECTION")]
        [Tooltip("If there is a group, this UI can be active if clicked with the button.")]
        [SerializeField]
        UiButtonAnimator[] _groupSelection;
        /// <summary>
        /// Set by UiSelect and cleared by UiUnselect; while true, the unhighlight methods return
        /// after resetting the button scale.
        /// </summary>
        [Tooltip("This should be on, while others false, from the same group?")]
        [ReadOnly] [SerializeField] bool _isSelectedFromGroup;

        /// <summary>
        /// Baselines captured once by GetReferences; every restore and every 1.05 scale-up is
        /// computed from these, not from the current values.
        /// </summary>
        Vector3 _originalSize;
        Sprite _buttonOriginalSprite;
        Sprite _originalIcon;
        RectTransform _rectTransform;
        Color _iconOriginalColor;
        bool _settingsSet;
        bool _firstSet;
        Vector3 _iconOriginalSize;
        RectTransform _iconRectTransform;
        Button _buttonComponent;

        void OnDisable()
        {
            if (_doNotUnselectOnDisable) return;
            UiUnselect();
        }

        void OnEnable()
        {
            // On a re-enable with _doNotUnselectOnDisable set, returning here keeps whatever
            // selection state the button had before it was disabled.
            if (_firstSet && _doNotUnselectOnDisable) return;
            GetReferences();

            if (_startSelected) UiSelect();
            _firstSet = true;
        }

        /// <summary>
        /// Because _settingsSet is never reset, only the first call captures baselines, so later
        /// changes to the sprites or scale are not treated as originals.
        /// </summary>
        void GetReferences()
        {
            if (_settingsSet) return;
            _rectTransform = GetComponent<RectTransform>();
            _originalSize = _rectTransform.localScale;

            _buttonOriginalSprite = _buttonImageOnHover.sprite;
            _buttonComponent = GetComponent<Button>();

            if (_iconImage != null)
            {
                _iconRectTransform = _iconImage.GetComponent<RectTransform>();
                _iconOriginalSize = _iconRectTransform.localScale;

                _originalIcon = _iconImage.sprite;
                _iconOriginalColor = _iconImage.color;
                // The icon's visibility is applied only here, once, on the first capture.
                _iconImage.gameObject.SetActive(_showIcon);
            }

            _settingsSet = true;
        }

        /// <summary>
        /// Stores the caller's array reference, so later changes the caller makes to that array
        /// affect this button's group.
        /// </summary>
        public void AddToGroup(UiButtonAnimator[] btnList)
        {
            _groupSelection = btnList;
        }

        public void UiSelect()
        {
            // With an empty group, selecting does nothing at all, not even the visual changes
            // below.
            if (_groupSelection.Length == 0) return;
            GetReferences();

            // Unselecting resets each member's scale and, for unselected members, their sprites;
            // if this button is in its own array it is unselected too, then re-marked below.
            for (int i = 0; i < _groupSelection.Length; i++)
            {
                _groupSelection[i].UiUnselect();
            }

            _isSelectedFromGroup = true;
			if (_buttonHoverSprite != null && !_buttonDisabled) _buttonImageOnHover.sprite = _buttonHoverSprite;
            // A selected button is shown at its original scale, not enlarged.
            _rectTransform.localScale = _originalSize;

            //Icon
            if (_iconImage != null)
            {
                if (_iconSelChangeSprite) _iconImage.sprite = _iconNewSprite;
                if (_iconSelChangeColor) _iconImage.color = _iconSelectedColor;
                // Comes after the selected-colour step so the disabled colour wins when both flags
                // apply.
                if (_changeColorOnDisable && _buttonDisabled) _iconImage.color = _iconDisabledColor;
            }
        }

        public void UiUnselect()
        {
            _isSelectedFromGroup = false;
            UiUnHighlight();
        }

        /// <summary>
        /// The scale-up multiplies the stored original, e.g. (1,1,1) becomes (1.05,1.05,1.05), so
        /// repeated highlights never compound.
        /// </summary>
        public void UiHighlight()
        {
            GetReferences();
            if (_buttonHoverSprite != null && !_buttonDisabled) _buttonImageOnHover.sprite = _buttonHoverSprite;

            //Button
            if (_increaseBtnSize) _rectTransform.localScale = _originalSize * 1.05f;

            //Icon
            if (_iconImage != null)
            {
                if (_increaseIconSize) _iconRectTransform.localScale = _iconOriginalSize * 1.05f;
                if (_iconSelChangeSprite) _iconImage.sprite = _iconNewSprite;
                if (_iconSelChangeColor) _iconImage.color = _iconSelectedColor;
                if (_changeColorOnDisable && _buttonDisabled) _iconImage.color = _iconDisabledColor;
            }
        }

        /// <summary>
        /// The button always grows, but on a touchpad the sprite and icon changes are skipped.
        /// </summary>
        public void UiHighlightTouchButton()
        {
            GetReferences();

            //Button
            if (_increaseBtnSize) _rectTransform.localScale = _originalSize * 1.05f;

            if (GamepadPlatformSetter.UsingTouchpad) return;
            
            if (_buttonHoverSprite != null && !_buttonDisabled) _buttonImageOnHover.sprite = _buttonHoverSprite;

            if (_iconImage != null)
            {
                if (_increaseIconSize) _iconRectTransform.localScale = _iconOriginalSize * 1.05f;
                if (_iconSelChangeSprite) _iconImage.sprite = _iconNewSprite;
                if (_iconSelChangeColor) _iconImage.color = _iconSelectedColor;
                if (_changeColorOnDisable && _buttonDisabled) _iconImage.color = _iconDisabledColor;
            }
        }

        /// <summary>
        /// On a touchpad this only captures references and changes nothing visible.
        /// </summary>
        public void UiHighlightTouchNothing()
        {
            GetReferences();
            if (GamepadPlatformSetter.UsingTouchpad) return;
            
            if (_buttonHoverSprite != null && !_buttonDisabled) _buttonImageOnHover.sprite = _buttonHoverSprite;

            //Button
            if (_increaseBtnSize) _rectTransform.localScale = _originalSize * 1.05f;

            if (_iconImage != null)
            {
                if (_increaseIconSize) _iconRectTransform.localScale = _iconOriginalSize * 1.05f;
                if (_iconSelChangeSprite) _iconImage.sprite = _iconNewSprite;
                if (_iconSelChangeColor) _iconImage.color = _iconSelectedColor;
                if (_changeColorOnDisable && _buttonDisabled) _iconImage.color = _iconDisabledColor;
            }
        }

        public void UiUnHighlight()
        {
            GetReferences();
            _rectTransform.localScale = _originalSize;

            // A group-selected button keeps its hover sprite, icon sprite, icon colour and icon
            // scale.
            if (_isSelectedFromGroup) return;

            // When disabled, the disabled sprite set by ButtonEnable stays in place.
            if (!_buttonDisabled) _buttonImageOnHover.sprite = _buttonOriginalSprite;

            if (_iconImage != null)
            {
                if (_increaseIconSize) _iconRectTransform.localScale = _iconOriginalSize;
                if (_iconSelChangeSprite) _iconImage.sprite = _originalIcon;
                if (_iconSelChangeColor) _iconImage.color = _iconOriginalColor;
                // Re-applies the disabled colour after the original colour has been restored.
                if (_changeColorOnDisable && _buttonDisabled) _iconImage.color = _iconDisabledColor;
            }
        }
        public void UiUnHighlightTouchButtton()
        {
            GetReferences();
            _rectTransform.localScale = _originalSize;
            
            // On a touchpad, only the scale is restored, which matches UiHighlightTouchButton
            // changing only the scale there.
            if (GamepadPlatformSetter.UsingTouchpad) return;

            if (_isSelectedFromGroup) return;

            if (!_buttonDisabled) _buttonImageOnHover.sprite = _buttonOriginalSprite;

            if (_iconImage != null)
            {
                if (_increaseIconSize) _iconRectTransform.localScale = _iconOriginalSize;
                if (_iconSelChangeSprite) _iconImage.sprite = _originalIcon;
                if (_iconSelChangeColor) _iconImage.color = _iconOriginalColor;
                if (_changeColorOnDisable && _buttonDisabled) _iconImage.color = _iconDisabledColor;
            }
        }

        /// <summary>
        /// A true toggle enables the button. With toggleInteraction false, only the visuals change
        /// and Button.interactable is left alone.
        /// </summary>
        public void ButtonEnable(bool toggle, bool toggleInteraction = true)
        {
            GetReferences();

            _buttonDisabled = !toggle;
            if (toggleInteraction) _buttonComponent.interactable = !_buttonDisabled;
            // Set unconditionally, so enabling shows the original sprite even if the hover sprite
            // was showing.
            _buttonImageOnHover.sprite = _buttonDisabled ? _buttonDisabledSprite : _buttonOriginalSprite;

            if (_changeColorOnDisable) _iconImage.color = _buttonDisabled ? _iconDisabledColor : _iconOriginalColor;
        }
    }
}
