/*
 * Sets regen to base regen plus 0.01 per stack, so repeat calls don't compound.
 */
using UnityEngine;

public class TokenOfGratitude : ItemInstance
{
    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.Regen = parentEntity.BaseRegen + 0.01f * stackAmount;
    }
}
