/*
 * Sets mine chance to 50 and mine damage to attack damage times 1 + 0.3 per stack, which is 1.6x
 * at 2 stacks.
 */
using UnityEngine;

public class LightSigil : ItemInstance
{
    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.ApplyMineChance = 50f;
        parentEntity.weapon.procChance.ApplyMineDamage = parentEntity.weapon.AttackDamage * (1 + StackAmount * 0.3f);
    }
}
