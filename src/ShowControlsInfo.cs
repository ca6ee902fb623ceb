/*
 * Shows the control hint that matches the current input platform. Awake hides all four
 * gamepad-specific tips, then shows whatever controllerTip already holds. OnEnable applies the
 * platform from GamepadPlatformSetter and subscribes to its change event, and OnDisable
 * unsubscribes and hides the tip. The optional LayoutElement ignores layout whenever no tip is
 * shown, so an empty hint takes up no space.
 */
using MyScripts.GameCore;
using UnityEngine;
using UnityEngine.UI;

public class ShowControlsInfo : MonoBehaviour {
    [SerializeField][Header("Current Tip")][MyScripts.Utilities.ReadOnly]
    public GameObject controllerTip;
    public LayoutElement tipLayoutElement;
    public bool ignoreLayoutElement;
    [Header("Custom Tips for gamepads")]
    public GameObject _XboxControllerTip;
    public GameObject _DualShock4ControllerTip;
    public GameObject _DualSenseControllerTip;
    public GameObject _SwitchControllerTip;

    void OnValidate() {
        // Editor-time sync: it picks up a LayoutElement on the same object unless
        // ignoreLayoutElement is set, in which case any assigned one is cleared.
        if(this.tipLayoutElement == null && !ignoreLayoutElement) {
            this.tipLayoutElement = GetComponent<LayoutElement>();
        } else {
            if(this.tipLayoutElement != null && ignoreLayoutElement)this.tipLayoutElement = null;
        }
    }

    private void Awake() {
        // All four tip objects must be assigned here, because they are switched off directly
        // without null checks.
        _XboxControllerTip.SetActive(false);
        _DualShock4ControllerTip.SetActive(false);
        _DualSenseControllerTip.SetActive(false);
        _SwitchControllerTip.SetActive(false);
        ActiveCurrentTip();
    }

    private void ActiveCurrentTip() {
        if(controllerTip != null)controllerTip.SetActive(true);
        // For example, after a switch to mouse and keyboard controllerTip is null, so the layout
        // element is told to ignore layout.
        if(tipLayoutElement != null)tipLayoutElement.ignoreLayout = controllerTip == null;
    }

    private void ChangeControllerTip(Platform currentPlatform) {
        _XboxControllerTip?.SetActive(false);
        _DualShock4ControllerTip?.SetActive(false);
        _DualSenseControllerTip?.SetActive(false);
        _SwitchControllerTip?.SetActive(false);
        switch(currentPlatform) {
            case Platform.MOUSE_KEYBOARD:
                // Mouse and keyboard hides the current tip and clears the reference, leaving no
                // hint shown.
                if(controllerTip != null)controllerTip.SetActive(false);
                controllerTip = null;
                break;
            case Platform.XBOX:
                // If the platform's tip is not assigned, the previous controllerTip is kept and
                // shown again.
                controllerTip = _XboxControllerTip == null ? controllerTip : _XboxControllerTip;
                break;
            case Platform.PS4:
                controllerTip = _DualShock4ControllerTip == null ? controllerTip : _DualShock4ControllerTip;
                break;
            case Platform.PS5:
                controllerTip = _DualSenseControllerTip == null ? controllerTip : _DualSenseControllerTip;
                break;
            case Platform.SWITCH:
                controllerTip = _SwitchControllerTip == null ? controllerTip : _SwitchControllerTip;
                break;
        }
        ActiveCurrentTip();
    }

    private void OnEnable() {
        ChangeControllerTip(GamepadPlatformSetter.SettedPlatformByKey);
        GamepadPlatformSetter.OnGamepadPlatformChanged += ChangeControllerTip;
    }
    private void OnDisable() {
        GamepadPlatformSetter.OnGamepadPlatformChanged -= ChangeControllerTip;
        // The layout element is only set to ignore layout here when a tip was actually showing.
        if(controllerTip != null && controllerTip.activeSelf) {
            controllerTip.SetActive(false);
            if(tipLayoutElement != null)tipLayoutElement.ignoreLayout = true;
        }
    }
}
