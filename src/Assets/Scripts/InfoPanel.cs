/*
 * Panel that shows one item's description, stats text and sprite. Start empties both texts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InfoPanel : MonoBehaviour
{

    [SerializeField]
    TextMeshProUGUI descriptionText;
    [SerializeField]
    TextMeshProUGUI statsText;
    [SerializeField]
    Image image;

    Item item;

    // Start is called before the first frame update
    void Start()
    {
        item = null;
        descriptionText.text = "";
        statsText.text = "";
        GetComponent<Image>().sprite = null;
    }

    /// <summary>
    /// Unlike DescriptionUI.ChangeItem, this reads _item with no null check, so callers must pass
    /// an item.
    /// </summary>
    public void ChangeItem(Item _item)
    {
        item = _item;
        descriptionText.text = item.getDescription();
        statsText.text = item.getStats();
        image.sprite = item.getItemSprite();
    }
}
