/*
 * Lets a UI event submit the sibling Button, but only while a gamepad is in use; otherwise
 * GamepadSubmit does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonGamepadHelper : MonoBehaviour {
    private Button _buttonComponent;

    private void Awake() {
        _buttonComponent = GetComponent<Button>();
    }

    public void GamepadSubmit() {
        if(GamepadPlatformSetter.UsingGamepad)_buttonComponent.OnSubmit(null);
    }
}
