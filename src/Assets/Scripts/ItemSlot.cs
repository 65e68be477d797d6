/*
 * Inventory slot that shows an item's sprite and, for collectibles with more than one stack, a
 * count such as x3. Hovering shows the item in GameManager's inventoryUI, and leaving clears it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class ItemSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    private Item item;
    private TextMeshProUGUI stackNumber;

    private void Awake()
    {
        item = null;
    }

    private void Start()
    {
        stackNumber = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void SetItem(Item _item)
    {
        item = _item;
        SetImage();
    }

    /// <summary>
    /// item must be set first, as SetItem does.
    /// </summary>
    public void SetImage()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = item.getItemSprite();
    }

    /// <summary>
    /// Relies on Start having cached stackNumber. Counts of one or less write nothing.
    /// </summary>
    public void SetStack()
    {
        if(item is Collectibles)
        {
            Collectibles collectible = item as Collectibles;
            if(collectible.StackAmount > 1)
                stackNumber.text = "x" + collectible.StackAmount.ToString();
        }
    }

    public void OnPointerEnter(PointerEventData  eventData)
    {
        GameManager.instance.inventoryUI.ChangeItem(item);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameManager.instance.inventoryUI.ChangeItem(null);
    }

}
