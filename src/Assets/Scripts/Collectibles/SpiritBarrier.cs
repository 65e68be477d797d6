/*
 * Sets spirit chance to 10 and the amount to 1.5% of max health per stack, so 100 health with 2
 * stacks gives 3.
 */
using UnityEngine;

public class SpiritBarrier : ItemInstance
{
    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.SpiritChance = 10f;
        parentEntity.weapon.procChance.SpiritAmount = parentEntity.MaxHealth * 0.015f * stackAmount;
    }
}
