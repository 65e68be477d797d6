/*
 * Holds the defense bonus at 8 per stack by removing the previous bonus before adding the new one.
 */
using UnityEngine;

public class OldArmor : ItemInstance
{
    public override void ItemEffect()
    {
        base.ItemEffect();
        if (stackAmount > 1)
        {
            parentEntity.Defense -= 8 * (stackAmount - 1);
        }
        parentEntity.Defense += 8 * StackAmount;
    }
}
