using UnityEngine;

public class Leech : ItemInstance
{
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    public override void ItemEffect()
    {
        base.ItemEffect();
        // Leech is 0.05 per stack, so 3 stacks give 0.15.
        parentEntity.weapon.procChance.Leech = 0.05f * StackAmount;
    }
}
