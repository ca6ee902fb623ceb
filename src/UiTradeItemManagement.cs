using MyScripts.GameCore.GamepadWindow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gamepad window for trading. Initialize supplies the sell and buy buttons and must run before
/// ExecuteAction. A submits sell if it is active and interactable, otherwise buy under the same
/// check; other keys do nothing.
/// </summary>
public class UiTradeItemManagement : GamepadWindowBehaviour {

    private Button _sellBtn;
    private Button _buyBtn;

    public void Initialize(Button sellBtn, Button buyBtn) {
        _sellBtn = sellBtn;
        _buyBtn = buyBtn;
    }

    public override void ExecuteAction(string buttonKey) {
        switch(buttonKey) {
            case "A":
                if(_sellBtn.gameObject.activeSelf && _sellBtn.interactable)_sellBtn.OnSubmit(null);
                else if(_buyBtn.gameObject.activeSelf && _buyBtn.interactable)_buyBtn.OnSubmit(null);
                break;
        }
    }
}
