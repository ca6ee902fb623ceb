/*
 * Puts the touch ColorBlock on a Slider, or the original one for gamepad, through the two
 * overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSliderTouchHighlight : UiTouchColorHighlight
{
    Slider _slider;
    public void Awake()
    {
    }

    protected override void SetTouchSettings()
    {
        _slider.colors = _touchColor;
    }

    protected override void SetGamepadSettings()
    {
        _slider.colors = _originalColor;
    }
}
