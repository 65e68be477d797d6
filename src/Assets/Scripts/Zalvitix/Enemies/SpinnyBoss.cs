/*
 * Boss that, from Start onward, fires a ring of five projectiles every 1/FireRate seconds. The
 * shots are spaced 72 degrees apart and offset by spinAngle, which advances 7 degrees each physics
 * step, so successive rings come out rotated.
 */
using System.Collections;
using UnityEngine;
using Pathfinding;

public class SpinnyBoss : Enemy
{
    private bool fired;
    private float spinAngle;
    
    private void Start()
    {
        base.Start();
        StartCoroutine(FirePause(1f / weapon.FireRate));
    }
    
    private void FireProjectile(float angle)
    {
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
        
        Quaternion rotateToAngle = Quaternion.AngleAxis(angle, Vector3.forward);
        proj.transform.rotation =
            Quaternion.FromToRotation(Vector3.up, rotateToAngle * Vector3.up);
        
        // The projectile is launched by an impulse on its Rigidbody2D along the rotated up vector
        // instead of through AssignDirectionSpeed.
        proj.GetComponent<Rigidbody2D>().AddForce((rotateToAngle * (Vector3.up)).normalized * weapon.Speed, ForceMode2D.Impulse);
    }

    private void FixedUpdate()
    {
        spinAngle += 7f;
    }   
    
    IEnumerator FirePause(float time)
    {
        while (true)
        {
            GameManager.instance.audioSource.PlayOneShot(attackSound, .5f);
            // i runs from 1 to 5, giving angles of 72, 144, 216, 288 and 360 plus spinAngle; 360
            // lands on the same heading as 0.
            for (int i = 1; i < 6; i++)
            {
                FireProjectile(i * 72 + spinAngle);
            }
            
            yield return new WaitForSeconds(time);
        }
    }

    public override void SetLevel(int _level)
    {
        base.SetLevel(_level);
        Speed = baseSpeed + baseSpeed * .15f * level;
        weapon.Speed = weapon.BaseSpeed + weapon.BaseSpeed * .05f * level;
    }
}
