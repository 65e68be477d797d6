/*
 * Hover description box. Start hides the icon and empties both texts. ChangeItem fills the icon,
 * description and name from an item, or, given null, clears them and hides the icon again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DescriptionUI : MonoBehaviour
{
    [SerializeField]
    Image iconPanel;
    [SerializeField]
    TextMeshProUGUI description;
    [SerializeField]
    TextMeshProUGUI itemName;

    private void Start()
    {
        iconPanel.enabled = false;
        description.text = string.Empty;
        itemName.text = string.Empty;
    }

    public void ChangeItem(Item item)
    {
        // ItemSlot passes null on pointer exit.
        if (item != null)
        {
            iconPanel.enabled = true;
            iconPanel.sprite = item.getItemSprite();

            description.text = item.getDescription();

            itemName.text = item.getItemName();
        }
        else
        {
            iconPanel.sprite = null;

            description.text = string.Empty;

            itemName.text = string.Empty;

            iconPanel.enabled = false;
        }
        
    }

}
