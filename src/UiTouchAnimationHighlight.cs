/*
 * Swaps an Animator's controller to a touch-specific one while the gamepad platform is MOBILE, and
 * otherwise back to the controller it had at Awake.
 */
using UnityEngine;

public class UiTouchAnimationHighlight : MonoBehaviour
{
    private Animator _animator;
    private RuntimeAnimatorController _originalController;
    [SerializeField] private RuntimeAnimatorController _touchController;

    public void Awake()
    {
        _animator = GetComponent<Animator>();
        _originalController = _animator.runtimeAnimatorController;
    }

    public void OnEnable()
    {
        // Applies the current platform at once, since the event only reports later changes.
        // OnDisable unsubscribes so a disabled object stops reacting.
        GamepadPlatformSetter.OnGamepadPlatformChanged += ChangeColors;
        ChangeColors(GamepadPlatformSetter.SettedPlatformByKey);
    }
    
    public void OnDisable()
    {
        GamepadPlatformSetter.OnGamepadPlatformChanged -= ChangeColors;
    }

    private void ChangeColors(Platform platform)
    {
        if (platform == Platform.MOBILE)
        {
            _animator.runtimeAnimatorController = _touchController;
        }
        else
        {
            _animator.runtimeAnimatorController = _originalController;
        }
    }
}
