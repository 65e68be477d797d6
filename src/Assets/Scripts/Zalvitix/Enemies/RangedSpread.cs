using System.Collections;
using UnityEngine;
using Pathfinding;

/// <summary>
/// Fires rings of five on a timer and teleports around the player instead of pathing to fire.
/// </summary>
public class RangedSpread : Enemy
{
    private bool fired;
    
    [SerializeField] private float distanceFromPlayer;
    private LayerMask layermask;
    
    private void Start()
    {
        base.Start();
        // The first volley fires at spawn, then one every 1/FireRate seconds for the object's
        // lifetime.
        StartCoroutine(FirePause(1f / weapon.FireRate));
        StartCoroutine(Teleport());
        layermask = LayerMask.GetMask("Obstacle");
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
        
        proj.GetComponent<Projectile>().AssignDirectionSpeed((rotateToAngle * Vector3.up).normalized, weapon.Speed);
    }

    private void FixedUpdate()
    {
    }   
    
    IEnumerator FirePause(float time)
    {
        while (true)
        {
            GameManager.instance.audioSource.PlayOneShot(attackSound, .5f);
            // i runs 1–5, giving 72, 144, 216, 288 and 360°: five shots evenly spaced around a
            // full circle.
            for (int i = 1; i < 6; i++)
            {
                FireProjectile(i * 72);
            }
            
            yield return new WaitForSeconds(time);
        }
    }

    private IEnumerator Teleport()
    {
        // The first teleport comes 4 s after spawn, then one every 4 s.
        yield return new WaitForSeconds(4f);

        while (true)
        {
            bool overlap = false;
            Vector3 randomPositionInCircle;
            do
            {
                // Picks a point distanceFromPlayer away from the player, at a whole-degree angle
                // from 0 to 359.
                randomPositionInCircle = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, 0) + Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)) *
                    Vector2.up * distanceFromPlayer;
                
                // A point within 2 units of an Obstacle is rejected and a new one tried next
                // frame. The loop ends only on a clear point.
                if (Physics2D.OverlapCircle(randomPositionInCircle, 2, layermask))
                {
                    overlap = false;
                    yield return null;
                }
                else
                {
                    overlap = true;
                }
            } while (!overlap);

            transform.position = randomPositionInCircle;
            
            yield return new WaitForSeconds(4f);
        }
    }

    public override void SetLevel(int _level)
    {
        base.SetLevel(_level);
        // e.g. BaseSpeed 10 at level 4 gives 12.
        weapon.Speed = weapon.BaseSpeed + weapon.BaseSpeed * .05f * level;
    }
}
