using UnityEngine;

public class HolyFire : ItemInstance
{
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    public override void ItemEffect()
    {
        base.ItemEffect();
        // Burn chance is 10 per stack: 1 stack gives 10, 3 give 30.
        parentEntity.weapon.procChance.BurnChance = 10 * stackAmount;
    }
}
