/*
 * Every frame, scrolls a ScrollRect so the element selected in the EventSystem stays in view. It
 * compares the focused element's anchored y with the value from the previous frame to tell whether
 * focus moved up or down. It only adjusts verticalNormalizedPosition when the element lies outside
 * the visible band.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScrollController : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollView;
    [SerializeField]
    private RectTransform contentData;
    [SerializeField]
    private RectTransform viewport;
    [SerializeField]
    private bool isFocusChild;

    /// <summary>
    /// The focused element's anchored y from the previous frame; it starts at 0.
    /// </summary>
    private float lastPosition;

    void Update()
    {
        if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject == null)
        {
            return;
        }

        RectTransform focusedElement = EventSystem.current.currentSelectedGameObject.transform.GetComponent<RectTransform>();
        if (isFocusChild)
        {
            // With isFocusChild set, the selected object's parent is the row that gets measured.
            focusedElement = EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<RectTransform>();
        }
        float focusedElementHeight = focusedElement.rect.height;
        float viewableHeight = viewport.rect.height;

        // A higher y than last frame means focus moved upward.
        if (lastPosition < focusedElement.anchoredPosition.y)
        {
            if (-(focusedElement.anchoredPosition.y - focusedElementHeight) < contentData.anchoredPosition.y + focusedElementHeight)
            {
                float startPosition = viewableHeight + (focusedElement.anchoredPosition.y + focusedElementHeight);
                // endPosition is the negative scroll range; for example, content 1000 tall in a
                // 400 viewport gives -600.
                float endPosition = -contentData.rect.height + viewableHeight;
                if (startPosition > endPosition + viewableHeight)
                {
                    startPosition = focusedElement.anchoredPosition.y + focusedElementHeight;
                }
                else
                {
                    startPosition = endPosition;
                }
                // For example, startPosition -300 over endPosition -600 gives 1 - 0.5 = 0.5.
                scrollView.verticalNormalizedPosition = 1f - (startPosition / endPosition);
            }
        }
        else if (lastPosition > focusedElement.anchoredPosition.y)
        {
            if (-(focusedElement.anchoredPosition.y - focusedElementHeight) > contentData.anchoredPosition.y + viewableHeight)
            {
                float startPosition = viewableHeight - focusedElementHeight + focusedElement.anchoredPosition.y;
                // Clamped at 0 so the resulting normalized position is at most 1, the top.
                if(startPosition > 0) startPosition = 0;
                float endPosition = -contentData.rect.height + viewableHeight;
                scrollView.verticalNormalizedPosition = 1f - (startPosition / endPosition);
            }
        }

        lastPosition = focusedElement.anchoredPosition.y;
    }
}
