/*
 * Base for controls that switch between a touch ColorBlock and their original one. Subclasses
 * override SetTouchSettings and SetGamepadSettings to put _touchColor or _originalColor on their
 * own control.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTouchColorHighlight : MonoBehaviour
{
    protected ColorBlock _originalColor, _touchColor;

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    protected void Initialize(ColorBlock colorBlock)
    {
    }

    private void ChangeColors(Platform platform)
    {
    }

    public void SetOriginalColor(ColorBlock colors)
    {
    }

    public void SetOriginalColorWithSelected(ColorBlock colors)
    {
    }

    protected virtual void SetTouchSettings()
    {
        
    }

    protected virtual void SetGamepadSettings()
    {
        
    }
}
