/*
 * Enemy that damages the player while their triggers overlap, then blocks further hits for
 * 1/FireRate seconds through the attacked flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class MeleeEnemy : Enemy
{
    public bool attacked;
    
    private void Start()
    {
        base.Start();
        attacked = false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player>(out Player player))
        {
            if (!attacked)
            {
                player.TakeDamage(weapon.AttackDamage, Color.red);
                StartCoroutine(Attacked(1f / weapon.FireRate));
            }
        }
    }

    public override void SetLevel(int _level)
    {
        base.SetLevel(_level);
        // Speed rises by 30% of base per level: baseSpeed 2 at level 5 gives 2 + 2 × 0.3 × 5 = 5.
        Speed = baseSpeed + baseSpeed * .3f * level;
    }

    IEnumerator Attacked(float attackRate)
    {
        attacked = true;
        yield return new WaitForSeconds(attackRate);
        attacked = false;
    }
}
