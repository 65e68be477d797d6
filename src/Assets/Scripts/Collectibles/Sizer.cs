using UnityEngine;

public class Sizer : ItemInstance
{
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    public override void ItemEffect()
    {
        base.ItemEffect();
        // Compounds on the current size each pickup: 1.15x at stack 1, then 1.15 × 1.3 ≈ 1.5x at
        // stack 2.
        parentEntity.weapon.Size += parentEntity.weapon.Size * (0.15f * stackAmount);
    }
}
