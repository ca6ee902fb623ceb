/*
 * Left/right selector that, while focused, turns the horizontal pad axis into single presses of
 * its right or left button.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiSelector : JokerBehaviour {
    [SerializeField]
    private UiButtonAnimator buttonLeft;
    [SerializeField]
    private UiButtonAnimator buttonRight;

    private bool isFocused;
    private bool inputAxisUsed;

    void Update() {
        if(isFocused) {
            // inputAxisUsed makes each push fire once. The axis must come back inside ±0.75 before
            // the next press, and the gap below the 0.8 trigger keeps a value near one threshold
            // from repeating.
            if(!inputAxisUsed) {
                if(KeyInputHorizontalPad > 0.8f) {
                    buttonRight.GetComponent<Button>()?.OnSubmit(null);
                    inputAxisUsed = true;
                }
                else if(KeyInputHorizontalPad < -0.8f) {
                    buttonLeft.GetComponent<Button>()?.OnSubmit(null);
                    inputAxisUsed = true;
                }
            }
            if(KeyInputHorizontalPad < 0.75f && KeyInputHorizontalPad > -0.75f) inputAxisUsed = false;
        }
    }

    /// <summary>
    /// Focus also highlights both arrow buttons, and OnUnFocus reverses that.
    /// </summary>
    public void OnFocus() {
        isFocused = true;
        buttonLeft.UiHighlight();
        buttonRight.UiHighlight();
    }

    public void OnUnFocus() {
        isFocused = false;
        buttonLeft.UiUnHighlight();
        buttonRight.UiUnHighlight();
    }
}
