/*
 * Fills the ItemSlot children found in Awake, in hierarchy order, with an inventory's items; extra
 * items or extra slots are left untouched.
 */
using UnityEngine;

public class SetInventory : MonoBehaviour
{
    private ItemSlot[] children;
    private void Awake()
    {
        children = GetComponentsInChildren<ItemSlot>();
    }
    public void PopulateInventory(Inventory inventory)
    {
        for(int i=0; i < inventory.items.Count && i < children.Length; i++)
        {
            children[i].SetItem(inventory.items[i]);
        }
    }
}
