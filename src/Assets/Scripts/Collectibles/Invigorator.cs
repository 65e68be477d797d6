using UnityEngine;

public class Invigorator : ItemInstance
{
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    public override void ItemEffect()
    {
        base.ItemEffect();
        // Adds rather than resets: stacks 1 then 2 add 0.25 and 0.5 of base.
        parentEntity.weapon.FireRate += parentEntity.weapon.BaseFireRate * (0.25f * stackAmount);
    }
}
