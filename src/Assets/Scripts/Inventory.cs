/*
 * Serializable list of item assets. AddItem appends and accepts duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Inventory
{

    public List<Item> items = new List<Item>();

    public void AddItem(Item item)
    {
        items.Add(item);
    }
}
