/*
 * Sets the proc chance to 100 and copies this instance's stack count into the stacks value.
 */
using UnityEngine;

public class OtherworldlyBlood : ItemInstance
{
    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.OtherWorldlyBloodChance = 100f;
        parentEntity.weapon.procChance.OtherWorldlyBloodStacks = stackAmount;
    }
}
