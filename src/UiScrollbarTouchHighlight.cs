/*
 * Puts the touch ColorBlock on a Scrollbar, or the original one for gamepad, through the two
 * overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiScrollbarTouchHighlight : UiTouchColorHighlight
{
    private Scrollbar _scrollbar;
    public void Awake()
    {
    }

    protected override void SetTouchSettings()
    {
        _scrollbar.colors = _touchColor;
    }

    protected override void SetGamepadSettings()
    {
        _scrollbar.colors = _originalColor;
    }
}
