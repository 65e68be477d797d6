/*
 * Item asset holding the display data read by the UI panels, plus the GameObject that picked it
 * up.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "Assets/Item")]
public class Item : ScriptableObject
{
    [SerializeField]
    protected Sprite sprite;
    [SerializeField]
    protected string itemName;
    [SerializeField]
    protected int itemID;
    [SerializeField]
    protected string description;
    [SerializeField]
    protected string stats;

    /// <summary>
    /// Set by ItemPickup through AssignOwner. Collectibles spawns its prefab under this owner, and
    /// one asset holds one owner at a time.
    /// </summary>
    protected GameObject owner;

    public string getItemName() { return itemName; }
    public Sprite getItemSprite() { return sprite; }
    public string getDescription() { return description; }
    public string getStats() { return stats; }

    public void AssignOwner(GameObject _gameObject)
    {
        owner = _gameObject;
    }
    

}
