/*
 * Edit button for a text field. With a gamepad it opens UiVirtualKeyboard and writes the result
 * back into the field; otherwise it selects the field for direct typing. When editing ends with a
 * gamepad, focus returns to the edit button.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIEnterEditInputField : MonoBehaviour {

    public Button inputFieldEditButton;
    public TMP_InputField inputField;
    public TMP_Text inputFieldLabel;

    private void Awake() {
        inputFieldEditButton.onClick.AddListener(OpenInputField);
        inputField.onEndEdit.AddListener((result) => { FinishInputField(); });
    }

    private void OpenInputField() {
        if(GamepadPlatformSetter.UsingGamepad) {
            ShowVirtualKeyboard();
            return;
        }
        inputField.Select();
    }

    private void FinishInputField() {
        if(!GamepadPlatformSetter.UsingGamepad)return;
        inputFieldEditButton.Select();
    }

    private void ShowVirtualKeyboard() {
        if(!GamepadPlatformSetter.UsingGamepad)return;
        // A missing label is passed to the keyboard as an empty caption.
        string inputFieldInitialLabel = inputFieldLabel != null ? inputFieldLabel.text : "";
        UiVirtualKeyboard.Instance.ShowVirtualKeyboard(inputField.text, inputFieldInitialLabel, inputField.characterLimit, FinishEnterText);
    }

    private void FinishEnterText(string text, bool enteredText) {
        // Writes the keyboard's text without raising the field's change events, then hands focus
        // back to the edit button.
        inputField.SetTextWithoutNotify(text);
        FinishInputField();
    }
}
