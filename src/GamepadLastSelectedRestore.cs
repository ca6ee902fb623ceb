/*
 * Stores the UI element the EventSystem has selected and, only when a gamepad is in use, reselects
 * it one frame later. Call GetCurrentSelected before RestoreLastSelected; if nothing was selected,
 * null is stored and the restore leaves nothing selected.
 */
using System.Collections;
using System.Collections.Generic;
using MyScripts.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GamepadLastSelectedRestore : MonoBehaviour
{
    [SerializeField, ReadOnly] private GameObject _lastSelectedObject;

    public void GetCurrentSelected() {
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null) {
            _lastSelectedObject = EventSystem.current.currentSelectedGameObject;
        } else {
            _lastSelectedObject = null;
        }
    }

    public void RestoreLastSelected() {
        if (!GamepadPlatformSetter.UsingGamepad) return;

        StartCoroutine(WaitEventSystemAndRestore());
    }

    IEnumerator WaitEventSystemAndRestore() {
        // Waits one frame, so the selection is made after other work done in this frame.
        yield return null;
        if (EventSystem.current == null) yield break;

        // Clearing first makes the call below raise selection events even if the same object is
        // still selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(_lastSelectedObject);
    }
}
