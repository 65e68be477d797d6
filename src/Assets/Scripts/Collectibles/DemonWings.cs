/*
 * Every ItemEffect call, starting with the one from Start, adds 2 to the owner's speed.
 */
using UnityEngine;

public class DemonWings : ItemInstance
{
    
    void Start()
    {
        base.Start();
    }

    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.Speed += 2f;
    }
}
