/*
 * Shows one set of objects for gamepad input and another for mouse and keyboard. It applies the
 * current mode on enable and follows UiGamePadHelper's change event while enabled.
 */
using UnityEngine;
using MyScripts.GameDesign.Ui;

public class GamepadShowObject : MonoBehaviour
{
    [SerializeField] private GameObject[] _mousekeyboardGameObjectsToShow;
    [SerializeField] private GameObject[] _gameObjectsToShow;

    private void OnEnable() {
        // Applied at once, because mode changes that happen while the component is disabled are
        // never received.
        ToggleGameObject(GamepadPlatformSetter.UsingGamepad);
        UiGamePadHelper.OnUsingGamepadChange += ToggleGameObject;
    }

    private void OnDisable() {
        UiGamePadHelper.OnUsingGamepadChange -= ToggleGameObject;
    }

    private void ToggleGameObject(bool usingGamepad) {
        // The two arrays always end up in opposite active states.
        foreach (GameObject go in _mousekeyboardGameObjectsToShow) {
            go.SetActive(!usingGamepad);
        }

        foreach (GameObject go in _gameObjectsToShow) {
            go.SetActive(usingGamepad);
        }
    }
}
