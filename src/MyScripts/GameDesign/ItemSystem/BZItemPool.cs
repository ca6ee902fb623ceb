using UnityEngine;
using UnityEngine.EventSystems;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// One side of the storage/trade window that items are dragged into (its BZDropAllPool children read the
    /// side); it is highlighted while a dragged item is over it.
    /// </summary>
    public class BZItemPool : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [Tooltip("Left: the player's items. Right: the storage's or the shop's items.")]
        public bool isLeftSide = true;

        [Tooltip("Shown while a dragged item is over this pool.")]
        [SerializeField] private GameObject _hoverHighlight;

        public void OnPointerEnter(PointerEventData eventData)
        {
            _hoverHighlight.SetActive(BZDragHandler.itemDragging != null);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            ResetMouseHover();
        }

        public void ResetMouseHover()
        {
            _hoverHighlight.SetActive(false);
        }
    }
}
