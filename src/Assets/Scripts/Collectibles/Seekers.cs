/*
 * Seeker item placed 2 units above its owner that sets a 10 soul chance. Every physics step it
 * looks for an enemy within 35 units. When Projectile.sendSeeker is raised for its owner, it plays
 * a launch sound and fires a homing projectile at that enemy.
 */
using UnityEngine;

public class Seekers : ItemInstance
{

    Transform target;
    Weapon weapon;
    [SerializeField] GameObject seekerProjectile;
    LayerMask layermask;
    [SerializeField] AudioClip launchSound;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        weapon = parentEntity.weapon;
        gameObject.transform.localPosition = new Vector3(0,2,0);
        target = null;
        layermask = LayerMask.GetMask("Enemy");
    }

    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.SoulChance = 10f;
    }

    private void MatchSeeker(GameObject projectileParent)
    {
        if(projectileParent == parentEntity.gameObject)
        {
            FireProjectile();
        }
    }

    private void FireProjectile()
    {

        GameManager.instance.audioSource.PlayOneShot(launchSound);
        GameObject projectile = Instantiate(seekerProjectile, gameObject.transform.position, Quaternion.identity);
        HomingProjectile projectileScript = projectile.GetComponent<HomingProjectile>();
        // Damage is attack damage times 2 plus the stack, so one stack triples it.
        projectileScript.AssignStats(weapon.AttackDamage * (2 + StackAmount), weapon.Knockback, 1f, 30f, weapon.procChance);
        projectileScript.AssignOwner(parentEntity.gameObject);
        projectileScript.SetTarget(target);
    }
    private new void OnEnable()
    {
        base.OnEnable();
        // sendSeeker is static, so every seeker hears every shot, and MatchSeeker filters by
        // owner.
        Projectile.sendSeeker += MatchSeeker;
    }

    private new void OnDisable()
    {
        base.OnDisable();
        Projectile.sendSeeker -= MatchSeeker;
    }

    private void FixedUpdate()
    {
        Collider2D targetCollider = Physics2D.OverlapCircle(gameObject.transform.position, 35, layermask);
        // An empty scan keeps the previous target. HomingProjectile looks for a new one when the
        // target it holds reads as null.
        if(targetCollider != null)
        {
            target = targetCollider.gameObject.transform;
        }
    }
}
