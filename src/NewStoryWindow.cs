/*
 * Gamepad window for choosing a story. Each time it is enabled it hides both start buttons and,
 * one frame later, selects the configured initial control. The A key submits whichever start
 * button is visible and interactable, with the old-story button taking priority. OnValidate keeps
 * the sibling UiButtonFocus pointed at that same initial control.
 */
using MyScripts.GameCore.GamepadWindow;
using MyScripts.GameDesign.Ui;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewStoryWindow : GamepadWindowBehaviour {
    [SerializeField][Header("Initial Selected")]
    private Selectable _initalSelectecStory;
    [SerializeField][MyScripts.Utilities.ReadOnly]
    private UiButtonFocus _windowButtonFocus;

    [SerializeField][Header("Start Story Buttons")]
    private Button _oldStoryButton;
    [SerializeField]
    private Button _newStorybutton;

    /// <summary>
    /// Editor-time sync: it finds UiButtonFocus on the same object and only writes ButtonToFocusOn
    /// when it differs, so repeated validation leaves an already-matching value alone.
    /// </summary>
    private void OnValidate() {
        if(_windowButtonFocus == null) {
            _windowButtonFocus = GetComponent<UiButtonFocus>();
        }
        if(_windowButtonFocus != null && _initalSelectecStory != null && _windowButtonFocus.ButtonToFocusOn != _initalSelectecStory.gameObject) {
            _windowButtonFocus.ButtonToFocusOn = _initalSelectecStory.gameObject;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Both start buttons are hidden on every enable, so A does nothing until one of them is
        // activated again.
        _oldStoryButton.gameObject.SetActive(false);
        _newStorybutton.gameObject.SetActive(false);
        if(_initalSelectecStory != null)StartCoroutine(WaitAndSelect());
    }

    IEnumerator WaitAndSelect() {
        // Waits one frame so Select runs after the current enable pass has finished.
        yield return null;
        _initalSelectecStory.Select();
    }

    public override void ExecuteAction(string buttonKey) {
        switch(buttonKey) {
            case "A":
                // The checks run in order, so at most one button is submitted per press and the
                // old-story button wins when both qualify.
                if(_oldStoryButton.gameObject.activeSelf && _oldStoryButton.interactable)_oldStoryButton.OnSubmit(null);
                else if(_newStorybutton.gameObject.activeSelf && _newStorybutton.interactable) _newStorybutton.OnSubmit(null);
                break;
        }
    }
}
