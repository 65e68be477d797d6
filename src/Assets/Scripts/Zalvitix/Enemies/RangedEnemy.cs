/*
 * Enemy that shoots its weapon's projectile at the player once it has reached its path destination
 * and can see the player. FixedUpdate casts a 10-unit ray toward the player against the Player and
 * Obstacle layers to set playerInSights. Update fires when the enemy has arrived, is in sight and
 * is not cooling down. Each shot sets fired for 1/FireRate seconds. FirePause then fires again if
 * the conditions still hold, so a stationary shooter keeps a steady rhythm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class RangedEnemy : Enemy
{
    protected bool fired;
    private LayerMask layermask;
    private bool playerInSights;
    // Update is called once per frame
    void Update()
    {
        base.Update();

        // if enemy has reached destination and not fired fire projectile
        if (AIPath.reachedDestination && !fired && playerInSights)
        {
            FireProjectile();
        }
    }

    private void Start()
    {
        base.Start();
        layermask = LayerMask.GetMask("Player", "Obstacle");
        playerInSights = false;
    }

    private void FixedUpdate()
    {
        if (thePlayer != null)
        {
            RaycastHit2D ray =
                Physics2D.Raycast(gameObject.transform.position, thePlayer.transform.position - gameObject.transform.position, 10, layermask);

            // If the ray hits nothing, for example when the player is beyond 10 units,
            // playerInSights keeps its last value.
            if (ray.collider != null)
            {
                if (LayerMask.LayerToName(ray.collider.gameObject.layer) == "Player")
                {
                    playerInSights = true;
                }
                else
                {
                    playerInSights = false;
                }
            }
        }
    }

    protected void FireProjectile()
    {
        if (thePlayer != null)
        {
            GameManager.instance.audioSource.PlayOneShot(attackSound, .5f);
            // Instantiate Projectile
            GameObject proj = Instantiate(weapon.GetProjectile(), gameObject.transform.position, Quaternion.identity);

            // Assign Projectile Stats
            proj.GetComponent<Projectile>().AssignStats(
                weapon.AttackDamage,
                weapon.Knockback,
                weapon.Size,
                weapon.Lifetime,
                weapon.procChance);

            // Assign owner of the projectile
            proj.GetComponent<Projectile>().AssignOwner(gameObject);
            // The direction is normalized, so weapon.Speed alone sets the projectile's speed.
            proj.GetComponent<Projectile>().AssignDirectionSpeed((thePlayer.transform.position - gameObject.transform.position).normalized, weapon.Speed);

            // Facing towards player
            proj.transform.rotation =
                Quaternion.FromToRotation(Vector3.up, (new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, 0) - gameObject.transform.position).normalized);

            StartCoroutine(FirePause(1f / weapon.FireRate));
        }
    }

    public override void SetLevel(int _level)
    {
        base.SetLevel(_level);
        // Ranged enemies gain 15% of base speed per level.
        Speed = baseSpeed + baseSpeed * .15f * level;
    }

    IEnumerator FirePause(float time)
    {
        fired = true;
        yield return new WaitForSeconds(time);
        fired = false;

        if (AIPath.reachedDestination && playerInSights)
        {
            FireProjectile();
        }
    }
}
