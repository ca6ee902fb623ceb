/*
 * While enabled, freezes the UI element that was selected at that moment. Its navigation is turned
 * off, and then either a button's click listeners are swapped for an empty event or a slider is
 * disabled. OnDisable restores the saved navigation, listeners and slider state. The static
 * currentBlocked is shared by every instance, so an object that is already blocked is not captured
 * again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIBackgroundSelection : MonoBehaviour
{
    /// <summary>
    /// Shared across all instances: the selected object that is currently frozen.
    /// </summary>
    private static GameObject currentBlocked;

    Selectable lastSelectable = null;
    Navigation lastSelectableNavigation;
    Button lastSelectableButton = null;
    Button.ButtonClickedEvent lastSelectableButtonEvent;
    Slider lastSelectableSlider = null;

    void OnEnable()
    {
        Navigation navigation = new Navigation()
        {
            mode = Navigation.Mode.None
        };

        if (EventSystem.current && EventSystem.current.currentSelectedGameObject)
        {
            // When the selected object is already blocked, nothing new is captured here.
            if(currentBlocked != EventSystem.current.currentSelectedGameObject)
            {
                currentBlocked = EventSystem.current.currentSelectedGameObject;
                lastSelectable = currentBlocked.GetComponent<Selectable>();
                if (lastSelectable)
                {
                    lastSelectableNavigation = lastSelectable.navigation;
                    // The original navigation is saved first, so OnDisable can put it back.
                    lastSelectable.navigation = navigation;

                    lastSelectableButton = lastSelectable.GetComponent<Button>();
                    if (lastSelectableButton)
                    {
                        lastSelectableButtonEvent = lastSelectableButton.onClick;
                        // The original event object is kept, so OnDisable reattaches its listeners
                        // unchanged.
                        lastSelectableButton.onClick = new Button.ButtonClickedEvent();
                    }
                    else
                    {
                        lastSelectableSlider = lastSelectable.GetComponent<Slider>();
                        if (lastSelectableSlider)
                        {
                            // A slider is only disabled when the selectable is not a button.
                            lastSelectableSlider.enabled = false;
                        }
                    }
                }
            }
        }
    }

    void OnDisable()
    {
        if (lastSelectable)
        {
            lastSelectable.navigation = lastSelectableNavigation;

            if (lastSelectableButton)
            {
                lastSelectableButton.onClick = lastSelectableButtonEvent;
            }
            if (lastSelectableSlider)
            {
                lastSelectableSlider.enabled = true;
            }

            // Clears the shared marker only if it still points at the object this instance froze.
            if(lastSelectable.gameObject == currentBlocked)
            {
                currentBlocked = null;
            }
        }
    }

}
