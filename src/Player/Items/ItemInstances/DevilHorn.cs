/// <summary>
/// Sets the owner's weapon crit chance to 20 per stack, so 3 stacks give 60.
/// </summary>
public class DevilHorn : ItemInstance {
    public override void ItemEffect() {
        base.ItemEffect();
        parentEntity.weapon.procChance.CritChance = 20 * StackAmount;
    }
}
