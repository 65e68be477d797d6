/*
 * Weapon item with serialized base stats and matching runtime stats. OnEnable and ResetStats copy
 * each base value into its runtime value through the runtime setters, which clamp fire rate, speed
 * and size. OnEnable subscribes ResetStats to GameManager.gameReset and OnDisable removes it. The
 * Base properties change only the base fields, so runtime values pick up a new base only on the
 * next reset. GetProjectile returns the serialized projectile prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon", menuName ="Assets/Item/Weapon")]
public class Weapon : Item
{
    [SerializeField] private float basePhysicalDamage;
    private float physicalDamage;
    public ProcChance procChance = new ProcChance();
    public float BasePhysicalDamage
    {
        set
        {
            basePhysicalDamage = value;
        }
        get
        {
            return basePhysicalDamage;
        }
    }
    [SerializeField] private float baseMagicDamage;
    private float magicDamage;
    public float BaseMagicDamage
    {
        set
        {
            baseMagicDamage = value;
        }
        get
        {
            return baseMagicDamage;
        }
    }

    [SerializeField] private float baseFireRate;
    private float fireRate;
    public float BaseFireRate
    {
        set
        {
            baseFireRate = value;
        }
        get
        {
            return baseFireRate;
        }
    }

    [SerializeField] private float baseSpeed;
    private float speed;
    public float BaseSpeed
    {
        set
        {
            baseSpeed = value;
        }
        get
        {
            return baseSpeed;
        }
    }

    [SerializeField] private float baseSize;
    private float size;
    public float BaseSize
    {
        set
        {
            baseSize = value;
        }
        get
        {
            return baseSize;
        }
    }

    [SerializeField] private float baseKnockback;
    private float knockback;
    public float BaseKnockback
    {
        set
        {
            baseKnockback = value;
        }
        get
        {
            return baseKnockback;
        }
    }

    [SerializeField] private float baseLifetime;
    private float lifetime;
    public float BaseLifetime
    {
        set
        {
            baseLifetime = value;
        }
        get
        {
            return baseLifetime;
        }
    }

    [SerializeField] private GameObject projectile;
    public float AttackDamage
    {
        set
        {
            physicalDamage = value;

            // While a mine chance exists, mine damage is raised to at least the attack damage and
            // never lowered: with mine damage 5, setting 12 makes it 12, and setting 3 afterwards
            // leaves 12.
            if(procChance.ApplyMineChance > 0 && procChance.ApplyMineDamage < physicalDamage)
            {
                procChance.ApplyMineDamage = physicalDamage;
            }
        }
        get
        {
            return physicalDamage;
        }
    }
    public float MagicDamage
    {
        set
        {
            magicDamage = value;
        }
        get
        {
            return magicDamage;
        }
    }
    public float FireRate
    {
        set
        {
            // Fire rate stays within 1 to 12, e.g. a base of 0.5 becomes 1 and 15 becomes 12.
            fireRate = Mathf.Clamp(value, 1f, 12f);
        }
        get
        {
            return fireRate;
        }
    }
    public float Speed
    {
        set
        {
            speed = Mathf.Clamp(value, 1f, 20f);
        }
        get
        {
            return speed;
        }
    }
    public float Size
    {
        set
        {
            // Size stays within 1 to 4.5, e.g. a base of 6 gives 4.5; MagicDamage, Knockback and
            // Lifetime have no clamp.
            size = Mathf.Clamp(value, 1f, 4.5f);
        }
        get
        {
            return size;
        }
    }

    public float Knockback
    {
        set
        {
            knockback = value;
        }
        get
        {
            return knockback;
        }
    }

    public float Lifetime
    {
        set
        {
            lifetime = value;
        }
        get
        {
            return lifetime;
        }
    }
    private void OnEnable()
    {
        AttackDamage = basePhysicalDamage;
        MagicDamage = baseMagicDamage;
        FireRate = baseFireRate;
        Size = baseSize;
        Speed = baseSpeed;
        Knockback = baseKnockback;
        Lifetime = baseLifetime;
        GameManager.gameReset += ResetStats;
    }
    private void OnDisable()
    {
        GameManager.gameReset -= ResetStats;
    }
    public void ResetStats()
    {
        AttackDamage = basePhysicalDamage;
        MagicDamage = baseMagicDamage;
        FireRate = baseFireRate;
        Size = baseSize;
        Speed = baseSpeed;
        Knockback = baseKnockback;
        Lifetime = baseLifetime;
        // ResetProcs runs after AttackDamage, so the mine-damage check in that setter sees the
        // proc values from before the reset.
        procChance.ResetProcs();
    }
    public GameObject GetProjectile()
    {
        return projectile;
    }
}
