/*
 * Gamepad window for inventory item actions. Initialize receives the six action buttons and must
 * run before OnEnable or ExecuteAction, because both use them. Enabling the window makes the
 * repair, equip, unequip and use buttons interactable. ExecuteAction maps A to the first of those
 * four that is active and interactable, X to drop and Y to delete.
 */
using MyScripts.GameCore.GamepadWindow;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInventoryManagement : GamepadWindowBehaviour {

    private Button _deleteItemBtn;
    private Button _dropBtn;
    private Button _repairBtn;
    private Button _equipButton;
    private Button _unequipButton;
    private Button _useButton;

    public void Initialize(Button deleteItemBtn, Button dropBtn, Button repairBtn, Button equipButton, Button unequipButton, Button useButton) {
        _deleteItemBtn = deleteItemBtn;
        _dropBtn = dropBtn;
        _repairBtn = repairBtn;
        _equipButton = equipButton;
        _unequipButton = unequipButton;
        _useButton = useButton;
    }

    protected override void OnEnable() {
        base.OnEnable();
        SetSelectedManagementItemSlider(true);
    }

    public void SetSelectedManagementItemSlider(bool selected = true) {
        // With mouse and keyboard the four buttons are always forced interactable, so passing
        // false only disables them while a gamepad is in use.
        if(!GamepadPlatformSetter.UsingGamepad)selected = true;
        _repairBtn.interactable = selected;
        _equipButton.interactable = selected;
        _unequipButton.interactable = selected;
        _useButton.interactable = selected;
    }

    public override void ExecuteAction(string buttonKey) {
        switch(buttonKey) {
            case "A":
                // Priority runs repair, equip, unequip, then use, and only the first button that
                // is active and interactable is submitted.
                if(_repairBtn.gameObject.activeSelf && _repairBtn.interactable)_repairBtn.OnSubmit(null);
                else if(_equipButton.gameObject.activeSelf && _equipButton.interactable)_equipButton.OnSubmit(null);
                else if(_unequipButton.gameObject.activeSelf && _unequipButton.interactable)_unequipButton.OnSubmit(null);
                else if(_useButton.gameObject.activeSelf && _useButton.interactable)_useButton.OnSubmit(null);
                break;
            case "X":
                // Drop and delete are submitted without checking whether their buttons are active
                // or interactable.
                _dropBtn.OnSubmit(null);
                break;
            case "Y":
                _deleteItemBtn.OnSubmit(null);
                break;
        }
    }
}
