// The HUD's park window, whose buttons call the game as the scene's buttons do: four colour options (holo, soft, glassy,
// normal), the animated open and close buttons and the takings button.
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScenes
    {
        private static void ParkParts(PlayerHud hud, GameManager game)
        {
            Wire.Set(hud, "_uiParkAttractionColorsSelectOptions", Many<GameObject>("ParkColor", 4, hud.transform));
            Wire.Set(hud, "_uiParkAttractionColorsImg", Many<Image>("ParkColorImg", 4, hud.transform));
            Button[] colors = Many<Button>("ParkColorButton", 4, hud.transform);
            for (int i = 0; i < colors.Length; i++)
            {
                int color = i;
                colors[i].onClick.AddListener(() => game.ParkUpdateColor(color));
            }
            Wire.Set(hud, "_uiParkAttractionColorButtons", colors);
            var open = (Button)Wire.Get(hud, "_uiParkAttractionOpenButton");
            var close = (Button)Wire.Get(hud, "_uiParkAttractionCloseButton");
            open.gameObject.AddComponent<Animator>();
            close.gameObject.AddComponent<Animator>();
            open.onClick.AddListener(() => game.ParkIsOpenToggle(true));
            close.onClick.AddListener(() => game.ParkIsOpenToggle(false));
            ((Button)Wire.Get(hud, "_uiParkAttractionCoinsButton")).onClick.AddListener(game.ParkCollectCoins);
        }
    }
}
