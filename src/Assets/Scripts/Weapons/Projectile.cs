/*
 * Base projectile. A spawner calls AssignStats, AssignOwner and AssignDirectionSpeed right after
 * creating it; Start then scales it, rolls crit and the piercing-shot event and sets a lifetime
 * timer, and FixedUpdate moves it in a straight line. On contact with an Entity, both hit handlers
 * stun enemies and apply armor break, damage, knockback, the otherworldly blood bonus and status
 * procs, heal the owner by leech, and spawn a tinted hit particle. Without canPierce, the
 * projectile is destroyed on any contact.
 */
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    /// <summary>
    /// The events are static, so subscribers receive the owner of whichever projectile raised them.
    /// </summary>
    public delegate void SendSeeker(GameObject parent);
    public delegate void ShootPierce(GameObject parent);
    public static event ShootPierce shootPierce;
    public static event SendSeeker sendSeeker;

    protected GameObject owner;
    protected float damage;
    protected float knockback;
    protected float size;
    protected float lifetime;

    protected Rigidbody2D rb;
    protected ProcChance procChance;
    [SerializeField] private bool noProc;

    [SerializeField] protected Color impactTextColor;

    protected virtual void FixedUpdate()
    {
        // direction is used as given, so its length scales the speed. In FixedUpdate,
        // Time.deltaTime is the fixed step, e.g. speed 10 at 0.02 s moves a unit direction 0.2
        // units per step.
        transform.Translate(direction * Time.deltaTime * speed, Space.World);
    }
    protected virtual void Start()
    {
        // Multiplies x and y by size and forces z to 1, e.g. (0.5, 0.5, 2) with size 3 becomes
        // (1.5, 1.5, 1).
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * size, gameObject.transform.localScale.y * size, 1f);

        if(noProc)
        {
            // Runs before the crit and piercing-shot rolls, so those rolls read the reset values.
            procChance.ResetProcs();
        }

        // Float Random.Range includes both ends, so a CritChance of 50 crits when the roll is
        // under 50. Damage doubles here once, so every later hit, bonus, proc and leech uses the
        // doubled value.
        if(procChance.CritChance > Random.Range(1f, 100f))
        {
            isCrit = true;
            GetComponent<SpriteRenderer>().color = Color.red;
            damage = damage * 2f;
        }

        if(procChance.PiercingShotChance > Random.Range(1f, 100f))
        {
            shootPierce?.Invoke(owner);
        }

        // A lifetime of 0 sets no timer, so the projectile lives until a non-piercing contact
        // destroys it.
        if(lifetime != 0f)
        {
            Destroy(gameObject, lifetime);
        }
    }

    /// <summary>
    /// Handles solid-collider contacts; OnTriggerEnter2D runs the same steps for trigger contacts.
    /// </summary>
    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.TryGetComponent<Entity>(out Entity takeDamageFrom))
        {
            if(collision.gameObject.TryGetComponent<Enemy>(out Enemy enemyTarget))
            {
                enemyTarget.CallStun(0.03f);
            }

            if(impactSound != null)
            {
                GameManager.instance.audioSource.PlayOneShot(impactSound);
            }
            
            // Defense drops by ArmorBreak before TakeDamage runs, and drops again on each later
            // hit.
            takeDamageFrom.Defense -= procChance.ArmorBreak;
            takeDamageFrom.TakeDamage(damage, impactTextColor, isCrit);
			//Handle knockback
            takeDamageFrom.TakeKnockBack(knockback, (collision.gameObject.transform.position - gameObject.transform.position).normalized);
            
            // Integer Random.Range(1, 100) returns 1 to 99, so chance 25 fires on 25 of 99 rolls.
            // The bonus deals stacks × 0.6 × damage, e.g. 2 stacks at damage 10 gives 12.
            if(procChance.OtherWorldlyBloodChance >= UnityEngine.Random.Range(1, 100))
            {
                takeDamageFrom.TakeDamage(procChance.OtherWorldlyBloodStacks * 0.6f * damage, GameManager.instance.effectsHandler.otherworldlyBloodColor);
            }

            // Only targets with a StatusEffectManager get procs, and each hit overwrites their
            // mine chance and damage.
            if(collision.gameObject.TryGetComponent<StatusEffectManager>(out StatusEffectManager _statusEffectManager))
            {
                RollProcs(_statusEffectManager);
                _statusEffectManager.MineChance = procChance.ApplyMineChance;
                _statusEffectManager.MineDamage = procChance.ApplyMineDamage;
                _statusEffectManager.AssignSpiritValues(procChance.SpiritChance, procChance.SpiritAmount);
            }

            //Handle owner's healing
            if(owner != null)
            {
                // Heals damage × Leech, e.g. 20 × 0.1 = 2; the owner needs an Entity component.
                owner.GetComponent<Entity>().Heal(damage * procChance.Leech);
            }

            GameObject hitEffectObject = Instantiate(GameManager.instance.effectsHandler.hitEffect, transform.position, Quaternion.identity);
            var _effectMain = hitEffectObject.GetComponent<ParticleSystem>().main;
            _effectMain.startColor = impactColor;
            Destroy(hitEffectObject, 0.5f);
        }
        //Handle not penetrating
        if(canPierce == false)
        {
            // Runs on any contact, Entity or not. Destroy takes effect at frame end, so the loop
            // still collects the children; they are detached, reset to unit scale and destroyed
            // 0.5 s later rather than vanishing with the projectile.
            Destroy(gameObject);

            List<GameObject> tempChildrenArray = new List<GameObject>();
            foreach(Transform child in transform)
            {
                tempChildrenArray.Add(child.gameObject);
            }
            transform.DetachChildren();
            foreach(GameObject child in tempChildrenArray)
            {
                child.transform.localScale = new Vector3(1f, 1f, 1f);
                Destroy(child, 0.5f);
            }
        }
    }

    /// <summary>
    /// Uses the same steps as OnCollisionEnter2D and PiercingProjectile's trigger handler, so any
    /// edit to the hit sequence has to be made in all three.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.TryGetComponent<Entity>(out Entity takeDamageFrom))
        {
            if(collision.gameObject.TryGetComponent<Enemy>(out Enemy enemyTarget))
            {
                enemyTarget.CallStun(0.03f);
            }

            if(impactSound != null)
            {
                GameManager.instance.audioSource.PlayOneShot(impactSound);
            }
            takeDamageFrom.Defense -= procChance.ArmorBreak;
            takeDamageFrom.TakeDamage(damage, impactTextColor, isCrit);
            //Handle knockback
            takeDamageFrom.TakeKnockBack(knockback, (collision.gameObject.transform.position - gameObject.transform.position).normalized);
            
            if(procChance.OtherWorldlyBloodChance >= UnityEngine.Random.Range(1, 100))
            {
                takeDamageFrom.TakeDamage(procChance.OtherWorldlyBloodStacks * 0.6f * damage, GameManager.instance.effectsHandler.otherworldlyBloodColor);
            }

            if(collision.gameObject.TryGetComponent<StatusEffectManager>(out StatusEffectManager _statusEffectManager))
            {
                RollProcs(_statusEffectManager);
                _statusEffectManager.MineChance = procChance.ApplyMineChance;
                _statusEffectManager.MineDamage = procChance.ApplyMineDamage;
                _statusEffectManager.AssignSpiritValues(procChance.SpiritChance, procChance.SpiritAmount);
            }

            //Handle owner's healing
            if(owner != null)
            {
                owner.GetComponent<Entity>().Heal(damage * procChance.Leech);
            }

            GameObject hitEffectObject = Instantiate(GameManager.instance.effectsHandler.hitEffect, transform.position, Quaternion.identity);
            var _effectMain = hitEffectObject.GetComponent<ParticleSystem>().main;
            _effectMain.startColor = impactColor;
            Destroy(hitEffectObject, 0.5f);
        }
        //Handle not penetrating
        if(canPierce == false)
        {
            Destroy(gameObject);

            List<GameObject> tempChildrenArray = new List<GameObject>();
            foreach(Transform child in transform)
            {
                tempChildrenArray.Add(child.gameObject);
            }
            transform.DetachChildren();
            foreach(GameObject child in tempChildrenArray)
            {
                child.transform.localScale = new Vector3(1f, 1f, 1f);
                Destroy(child, 0.5f);
            }
        }
    }

    /// <summary>
    /// Must run before Start, which reads size, lifetime and procChance; the ProcChance passed in
    /// is used to construct a new one for this projectile.
    /// </summary>
    public void AssignStats(float dmg, float _knockback, float _size, float _lifetime, ProcChance _procChances)
    {
        damage = dmg;
        knockback = _knockback;
        size = _size;
        lifetime = _lifetime;
        procChance = new ProcChance(_procChances);
    }

    public void AssignOwner(GameObject _owner)
    {
        owner = _owner;
    }

    /// <summary>
    /// Each effect rolls on its own against an integer from 1 to 99, so one hit can burn, slow,
    /// send a seeker and chain at once.
    /// </summary>
    protected void RollProcs(StatusEffectManager _statusEffectManager)
    {
        //Burn
        if(procChance.BurnChance >= UnityEngine.Random.Range(1, 100))
        {
            // Burn is half the hit damage, e.g. 20 gives 10.
            _statusEffectManager.ApplyBurnDamage(damage * 0.5f);
        }
        //Slow
        if(procChance.SlowChance >= UnityEngine.Random.Range(1, 100))
        {
            _statusEffectManager.ApplySlow(procChance.SlowDuration);
        }
        //Seeker
        if(procChance.SoulChance >= UnityEngine.Random.Range(1, 100))
        {
            sendSeeker?.Invoke(owner);
        }
        //Chain
        if(procChance.ChainChance >= UnityEngine.Random.Range(1, 100))
        {
            // The chain starts with an empty list of hit enemies and a null third argument. The
            // shocked prefab is parented to the target, so it moves with it, and carries 30 % of
            // damage, e.g. 6 from 20.
            List<GameObject> chainedEnemies = new List<GameObject>();
            GameObject tempShockedObject = Instantiate(StatusEffectPrefabs.instance.shocked, _statusEffectManager.gameObject.transform);
            tempShockedObject.GetComponent<ChainLightning>().ChainData(chainedEnemies, procChance.ChainBounces, null, damage * 0.3f);
        }
    }

    public void AssignDirectionSpeed(Vector3 direction, float speed)
    {
        this.direction = direction;
        this.speed = speed;
    }

    protected Vector3 direction;
    protected float speed;
    [SerializeField] protected bool canPierce;
    [SerializeField] protected AudioClip impactSound;
    /// <summary>
    /// Set by the crit roll in Start and passed to TakeDamage on each hit.
    /// </summary>
    protected bool isCrit;
    [SerializeField] protected Color impactColor;
}
