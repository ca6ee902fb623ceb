/*
 * Puts the touch ColorBlock on a Toggle, or the original one for gamepad, through the two
 * overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiToggleColorTouch : UiTouchColorHighlight
{
    private Toggle _toggle;

    public void Awake()
    {
    }
    

    protected override void SetTouchSettings()
    {
        _toggle.colors = _touchColor;
    }

    protected override void SetGamepadSettings()
    {
        _toggle.colors = _originalColor;
    }
}
