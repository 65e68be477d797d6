/*
 * While enabled, each Enemy.OnDeath lowers the owner's current dash cooldown by 0.3 per stack,
 * which is 0.9 at three stacks. OnDisable also runs the base unsubscribe.
 */
using UnityEngine;

public class HeroDagger : ItemInstance
{
    PlayerMovement playerMovement;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        Enemy.OnDeath += ReduceCooldowns;
        playerMovement = parentEntity.gameObject.GetComponent<PlayerMovement>();
    }

    private new void OnDisable()
    {
        base.OnDisable();
        Enemy.OnDeath -= ReduceCooldowns;
    }

    private void ReduceCooldowns()
    {
        playerMovement.CurrentDashCooldown -= 0.3f * StackAmount;
    }
}
