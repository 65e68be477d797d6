/*
 * Base for item components placed under an entity. Start finds the Entity among the parents and
 * applies ItemEffect once. Each pickedUpCollectible carrying this instance's ItemName applies it
 * again, so the effect follows the stack count.
 */
using UnityEngine;

public abstract class ItemInstance : MonoBehaviour
{
    [SerializeField] protected int stackAmount;
    protected string itemName;
    protected Entity parentEntity;

    [SerializeField] protected Collectibles theCollectible;


    // Update is called once per frame
    protected void Update()
    {
        
    }

    protected void Start()
    {
        parentEntity = gameObject.GetComponentInParent<Entity>();
        ItemEffect();
    }

    /// <summary>
    /// Overrides call this first, so stackAmount is already raised when they compute. From a prefab
    /// value of 0, the first effect sees 1.
    /// </summary>
    public virtual void ItemEffect()
    {
        stackAmount++;
    }

    public void UpdateItemEffect(string Name)
    {
        if(Name == ItemName)
        {
            ItemEffect();
        }
    }
    public int StackAmount
    {
        get { return stackAmount; }
        set { stackAmount = value; }
    }
    public string ItemName
    {
        get { return itemName; }
        set { itemName = value; }
    }

    protected void OnEnable()
    {
        Collectibles.pickedUpCollectible += UpdateItemEffect;
    }

    protected void OnDisable()
    {
        Collectibles.pickedUpCollectible -= UpdateItemEffect;
    }
}
