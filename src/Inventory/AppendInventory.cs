/*
 * Spawns one inventory slot prefab per added item under this object, and refreshes every child
 * slot's stack display on request.
 */
using UnityEngine;

public class AppendInventory : MonoBehaviour
{
    public GameObject inventorySlot;

    public void AddItem(Item item)
    {
        GameObject slot = Instantiate(inventorySlot, gameObject.transform);
        slot.GetComponent<ItemSlot>().SetItem(item);
    }

    public void UpdateItems()
    {
        foreach(ItemSlot slot in GetComponentsInChildren<ItemSlot>())
        {
            slot.SetStack();
        }
    }
}
