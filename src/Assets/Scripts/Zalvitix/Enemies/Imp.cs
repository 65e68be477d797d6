using UnityEngine;
using Pathfinding;

/// <summary>
/// This Update replaces RangedEnemy's, so an Imp fires on reaching its destination without the
/// line-of-sight check.
/// </summary>
public class Imp : RangedEnemy
{
    // Update is called once per frame
    void Update()
    {
        if (thePlayer != null)
        {
            // Assigning speed
            AIPath.maxSpeed = Speed;
        
            // Flipping Sprite depending on player
            if (thePlayer.transform.position.x - gameObject.transform.position.x < 0)
            {
                spriteRenderer.flipX = false;
            }
            else
            {
                spriteRenderer.flipX = true;
            }
        }

        // if enemy has reached destination and not fired fire projectile
        if (AIPath.reachedDestination && !fired)
        {
            FireProjectile();
        }
    }

    public override void SetLevel(int _level)
    {
        base.SetLevel(_level);
        // Projectile speed is reset to base, so only movement speed scales with level.
        weapon.Speed = weapon.BaseSpeed;
    }
}
