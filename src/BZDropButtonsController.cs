/*
 * Holds the panel of drop areas shown while an inventory item is dragged. The first instance
 * becomes the static instance and hides itself at once. BZDragHandler calls SetActiveButtons and
 * then activates the panel, and disabling the panel re-enables all four areas for the next drag.
 */
using MyScripts.GameCore;
using UnityEngine;
using UnityEngine.EventSystems;

public class BZDropButtonsController : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake assigns it; later instances still hide themselves.
    /// </summary>
    public static BZDropButtonsController instance = null;

    public SelectQuantityController selectQuantity { get { return selectQuantityController; } }

    [SerializeField] private SelectQuantityController selectQuantityController;

    [SerializeField] private BZDropAreaObject _useDropArea = null;
    [SerializeField] private BZDropAreaObject _deleteDropArea = null;
    [SerializeField] private BZDropAreaObject _dropItemDropArea = null;
    [SerializeField] private BZDropAreaObject _repairDropArea = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only hides areas and never shows them, so each drag relies on OnDisable having re-enabled
    /// all four. The drop and delete areas stay visible for every type. Drink, Medicine, Insect,
    /// Treasure and any unlisted type keep every area.
    /// </summary>
    public void SetActiveButtons(ItemType type)
    {
        switch (type)
        {
            case ItemType.Tool:
                _useDropArea.gameObject.SetActive(false); //Equip or unequip
                break;
            case ItemType.Material:
                _useDropArea.gameObject.SetActive(false);
                _repairDropArea.gameObject.SetActive(false);
                break;
            case ItemType.Food:
                _repairDropArea.gameObject.SetActive(false);
                break;
            case ItemType.Junk:
                _useDropArea.gameObject.SetActive(false);
                _repairDropArea.gameObject.SetActive(false);
                break;
            case ItemType.Weapon:
                _useDropArea.gameObject.SetActive(false);
                break;
            case ItemType.Drink:
            case ItemType.Medicine:
            case ItemType.Insect:
            case ItemType.Treasure:
                break;
        }
    }

    private void OnDisable()
    {
        _useDropArea.gameObject.SetActive(true);
        _deleteDropArea.gameObject.SetActive(true);
        _dropItemDropArea.gameObject.SetActive(true);
        _repairDropArea.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }


}
