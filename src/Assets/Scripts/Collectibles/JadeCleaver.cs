/*
 * Sets armor break to 2 per stack, so 4 stacks give 8.
 */
using UnityEngine;

public class JadeCleaver : ItemInstance
{
    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.ArmorBreak = 2 * StackAmount;
    }
}
