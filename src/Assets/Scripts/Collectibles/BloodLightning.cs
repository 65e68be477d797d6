/*
 * Chain chance is 50 + 10 per stack and bounces are 4 + stacks, so 2 stacks give 70 and 6.
 */
using UnityEngine;

public class BloodLightning : ItemInstance
{
    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.ChainChance = 50 + 10 * StackAmount;
        parentEntity.weapon.procChance.ChainBounces = 4 + stackAmount;
    }
}
