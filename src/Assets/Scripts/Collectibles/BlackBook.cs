/*
 * Spinning ring of books under the owner, turning 3 degrees per stack each physics step. It gives
 * every child PiercingProjectile the weapon's damage, knockback and proc chances in Start, then
 * again every 2 seconds, so weapon changes reach the books.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackBook : ItemInstance
{

    Weapon weapon;

    // Start is called before the first frame update
    void Start()
    {
        // base.Start must run first, because it sets parentEntity, which the next line reads.
        base.Start();
        weapon = parentEntity.weapon;
        foreach (PiercingProjectile spinBook in gameObject.GetComponentsInChildren<PiercingProjectile>())
        {
            spinBook.AssignStats(weapon.AttackDamage, weapon.Knockback, 1, 0, weapon.procChance);
        }
        StartCoroutine(AssignStats());
    }

    private void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, 3 * StackAmount));
    }

    IEnumerator AssignStats()
    {
        while (true)
        {
            foreach (PiercingProjectile spinBook in gameObject.GetComponentsInChildren<PiercingProjectile>())
            {
                spinBook.AssignStats(weapon.AttackDamage, weapon.Knockback, 1, 0, weapon.procChance);
            }
            yield return new WaitForSeconds(2);
        }
        
    }
}
