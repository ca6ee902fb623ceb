/*
 * Button variant of UiTouchColorHighlight; its Awake and both overrides leave the button's colors
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonColorTouch : UiTouchColorHighlight
{
    private Button _button;

    public void Awake()
    {
    }

    protected override void SetTouchSettings()
    {
    }

    protected override void SetGamepadSettings()
    {
    }
}
