/*
 * Item asset for stackable collectibles. The first pickup spawns the prefab under the owner and
 * adds the asset to the append inventory. Later pickups raise pickedUpCollectible with the item
 * name, so matching ItemInstance components reapply their effect. The count lives on the shared
 * asset and is cleared on enable and on game reset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collectible", menuName = "Assets/Item/Collectible")]
public class Collectibles : Item
{

    [SerializeField]
    private GameObject collectiblePrefab;
    [SerializeField] int stackAmount;

    public virtual void ActivateItem()
    {
        if (stackAmount > 0)
        {
            stackAmount++;
            GameManager.instance.appendInventory.UpdateItems();
            pickedUpCollectible?.Invoke(itemName);
        }
        else
        {
            GameObject collectibleObject = Instantiate(collectiblePrefab, owner.transform);
            // Naming the instance lets it match later pickedUpCollectible events.
            collectibleObject.GetComponent<ItemInstance>().ItemName = getItemName();
            stackAmount++;
            GameManager.instance.appendInventory.AddItem(this);
        }
    }
    public static event PickedUpCollectible pickedUpCollectible;
    public delegate void PickedUpCollectible(string Name);

    private void OnEnable()
    {
        stackAmount = 0;
        GameManager.gameReset += ResetStacks;
    }

    private void OnDisable()
    {
        GameManager.gameReset -= ResetStacks;
    }
    public int StackAmount
    {
        get { return stackAmount; }
        set { stackAmount = value; }
    }

    private void ResetStacks()
    {
        stackAmount = 0;
    }
}
