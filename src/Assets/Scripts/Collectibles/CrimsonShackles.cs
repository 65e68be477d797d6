/*
 * Sets slow chance to 40 and slow duration to 2 per stack, so 3 stacks give 6.
 */
using UnityEngine;

public class CrimsonShackles : ItemInstance
{

    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.SlowChance = 40f;
        parentEntity.weapon.procChance.SlowDuration = 2 * StackAmount;
    }
}
