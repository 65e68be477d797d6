/*
 * Projectile that steers toward a target at 12 units per second in world space and turns its up
 * axis to face it each physics step. The launcher may set the target. While the target is missing
 * or destroyed, the projectile takes the first Enemy collider found within 35 units.
 */
using UnityEngine;

public class HomingProjectile : Projectile
{

    Transform target;
    LayerMask layermask;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        layermask = LayerMask.GetMask("Enemy");
    }

    private void FixedUpdate()
    {
        if(target != null)
        {
            transform.Translate((target.position - gameObject.transform.position).normalized * 12 * Time.deltaTime, Space.World);
            transform.rotation = Quaternion.FromToRotation(Vector3.up, 
                (new Vector3(target.position.x, target.position.y, 0) 
                - new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0)).normalized);
        }
        else
        {
            Collider2D[] targetCollider = Physics2D.OverlapCircleAll(gameObject.transform.position, 35, layermask);
            if(targetCollider.Length > 0)
            {
                target = targetCollider[0].gameObject.transform;
            }
        }
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }
}
