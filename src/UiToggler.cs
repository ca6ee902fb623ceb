/*
 * Inverts the referenced Toggle's isOn, which raises its value-changed event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiToggler : MonoBehaviour
{
    [SerializeField]
    private Toggle _toggle;

    public void Toggle()
    {
        _toggle.isOn = !_toggle.isOn;
    }
}
