/*
 * Shows and hides groups of on-screen touch buttons, one group per InputLayouts value, taken from
 * lists set in the inspector. Awake fills _layouts and hides every button; when testing is set it
 * then shows the NORMAL group. ChangeInputLayout hides the previous group and shows the new one.
 * The toggle methods flip one group or every button. A flag set while the pointer is over a
 * creation-mode button is read back through GetIsTouchingButton.
 */
using System.Collections.Generic;
using MyScripts.GameDesign.ItemSystem;
using Rewired;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.UI;

public class TouchInputHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it pointing at the first.
    /// </summary>
    public static TouchInputHandler instance;
    [SerializeField] private bool testing;
    [SerializeField] private GameObject _runObject;
    public enum ObjectTypes
    {
        JOYSTICK,
        RUN,
        ACTION,
        INTERACTION,
        INVENTORY,
        PAUSE,
        CREATION,
        JUMP,
        ROTATE,
        SKIP,
        MOVE
    }

    /// <summary>
    /// Holds the non-null inspector lists in InputLayouts order. The layout methods pick a list by
    /// casting the enum to int, so with all five set NORMAL is index 0 and DRIVE is index 4.
    /// </summary>
    private List<List<GameObject>> _layouts;

    #region LAYOUTS

    public enum InputLayouts
    {
        NORMAL,
        CREATION_MODE,
        CINEMATIC,
        REBASE,
        DRIVE
    }
    
    #endregion
    
    private InputLayouts _currentLayout;

    #region LAYOUT VARIABLES

    private InputLayouts _lastLayout;

    
    [SerializeField] private List<GameObject> normalLayout;
    [SerializeField] private List<GameObject> creationLayout;
    [SerializeField] private List<GameObject> cinematicLayout;
    [SerializeField] private List<GameObject> rebaseLayout;
    [SerializeField] private List<GameObject> driveLayout;
    #endregion

    /// <summary>
    /// Taken from a child of _runObject in Awake; stays null when _runObject is unset.
    /// </summary>
    private TouchButton runButton;

    [SerializeField] private Image _actionButtonImage;

    #region UNITY EVENTS
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (_runObject != null)
        {
            runButton = _runObject.GetComponentInChildren<TouchButton>();
        }

        // InitLayouts below overwrites this with false through SetActiveAllTouchInput.
        _isActive = gameObject.activeSelf;
        InitLayouts();
    }
    #endregion

    private void InitLayouts()
    {
        _layouts = new List<List<GameObject>>();
        if(normalLayout != null)
            _layouts.Add(normalLayout);
        if(creationLayout != null)
            _layouts.Add(creationLayout);
        if(cinematicLayout != null)
            _layouts.Add(cinematicLayout);
        if(rebaseLayout != null)
            _layouts.Add(rebaseLayout);
        if(driveLayout != null)
            _layouts.Add(driveLayout);

        // Both branches hide every button and select NORMAL; only testing then shows the NORMAL
        // group straight away.
        if (!testing)
        {
            _currentLayout = InputLayouts.NORMAL;
            SetActiveAllTouchInput(false);
        }
        else
        {
            _currentLayout = InputLayouts.NORMAL;
            SetActiveAllTouchInput(false);
            ChangeInputLayout(InputLayouts.NORMAL);
        }
    }

    public void SetActiveTouchInputLayout(bool active, InputLayouts layout)
    {
        foreach (var button in _layouts[(int)layout])
        {
            if (button.activeSelf != active)
            {
                button.SetActive(active);
            }
        }

        Debug.Log("Input layout: [" + layout + "] set to [" + active + "]");
    }

    public void ChangeInputLayout(InputLayouts newLayout)
    {
        // The old group is hidden before the new one is shown, so a button listed in both ends up
        // visible. Changing to the current layout hides and then reshows the same group.
        _lastLayout = _currentLayout;
        _currentLayout = newLayout;

        SetActiveTouchInputLayout(false, _lastLayout);
        SetActiveTouchInputLayout(true, _currentLayout);
    }

    public void ToggleCurrentLayout()
    {
        // Each button flips on its own, so a group with mixed states stays mixed, only inverted.
        foreach (var button in _layouts[(int) _currentLayout])
        {
            button.SetActive(!button.activeSelf);
        }
    }

    public void SetActiveAllTouchInput(bool active)
    {
        foreach (var inputLayout in _layouts)
        {
            foreach (var button in inputLayout)
            {
                button.SetActive(active);
            }
        }

        // Keeps the flag in step so the next ToggleAllTouchInput flips from this state.
        _isActive = active;
    }

    private bool _isActive;
    public void ToggleAllTouchInput()
    {
        // Flips the shared flag rather than each button's state, so after ToggleCurrentLayout has
        // changed a group, this call brings every button to one state.
        _isActive = !_isActive;
        foreach (var inputLayout in _layouts)
        {
            foreach (var button in inputLayout)
            {
                button.SetActive(_isActive);
            }
        }
    }

    public void SetActiveObjectByType(ObjectTypes type, bool active)
    {
        
    }

    public void ToggleByObjectType(ObjectTypes type)
    {
        
    }

    public void SetActiveObjectByType(bool active, ObjectTypes type)
    {
        
    }

    #region CREATION MERDE

    public void OnMouseEnterRaycast()
    {
        // The hover flag is set only in creation mode but cleared in any mode, so leaving creation
        // mode while hovering still clears it on exit.
        if (_currentLayout == InputLayouts.CREATION_MODE)
        {
            _isMouserOverButton = true;
            Debug.Log("Is mouse over action or rotate");
        }
    }

    public void OnMouseExitRaycast()
    {
        _isMouserOverButton = false;
    }

    public void ChangeButtonActionSprite(Sprite sprite)
    {
        // Does nothing when no action button image is assigned.
        if (_actionButtonImage != null)
        {
            _actionButtonImage.sprite = sprite;
        }
    }

    public bool _isMouserOverButton = false;
    /// <summary>
    /// Reports the flag set by OnMouseEnterRaycast and cleared by OnMouseExitRaycast.
    /// </summary>
    public bool GetIsTouchingButton()
    {
        return _isMouserOverButton;
    }

    #endregion
}
