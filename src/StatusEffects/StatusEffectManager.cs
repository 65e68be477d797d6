/*
 * Applies timed burn and slow effects to the Entity on the same object, and stores mine and spirit
 * values that this class itself never reads. Burn stacks deal repeating damage through
 * Entity.TakeDamage; slow temporarily scales the entity's speed and weapon fire rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatusEffectManager : MonoBehaviour
{
    private Entity entity;
    private SpriteRenderer spriteRenderer;
    private int burnTicks;
    private int burnStacks;
    GameObject burnVisual;
    private int slowTicks;
    private int slowStacks;
    private bool slowed;
    private int poisonTicks;


    private float mineDropChance;
    private float mineDamage;

    private float spiritChance;
    private float spiritAmount;

    // Start is called before the first frame update
    void Start()
    {
        entity = GetComponent<Entity>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void ApplyBurnDamage(float damagePerSecond)
    {
        // Every application resets the duration to 10 ticks and adds a stack; only the first
        // starts the coroutine and spawns the visual.
        if(burnStacks > 0)
        {
            burnTicks = 10;
            burnStacks++;
        } else
        {
            burnTicks = 10;
            burnStacks++;
            burnVisual = Instantiate(StatusEffectPrefabs.instance.burn, gameObject.transform);
            StartCoroutine(BurnTick(damagePerSecond));
        }
    }

    public void ApplySlow(int amount)
    {
        // Reapplying replaces the remaining ticks with amount rather than adding to them.
        if(slowed)
        {
            slowTicks = amount;
        } else
        {
            slowTicks = amount;
            slowed = true;
            spriteRenderer.color = Color.blue;
            StartCoroutine(SlowTick(0.6f));
        }
    }

    IEnumerator BurnTick(float damagePerSecond)
    {
        while(burnTicks > 0)
        {
            // Stacks are read each tick, so later stacks raise ongoing damage: 2 per second with 3
            // stacks deals 6. The first tick lands immediately.
            entity.TakeDamage(damagePerSecond * burnStacks, new Color(1f, 165f / 255f, 0), false);
            burnTicks--;
            yield return new WaitForSeconds(1);
        }

        Destroy(burnVisual);
        // Resetting stacks lets the next application start a fresh burn.
        burnStacks = 0;
    }

    IEnumerator SlowTick(float modifier)
    {
        // Values are captured once and restored at the end, so changes made to them while slowed
        // are replaced; e.g. speed 10 drops to 6 and returns to 10.
        float speedBefore = entity.Speed;
        float fireRateBefore = entity.weapon.FireRate;

        entity.Speed = entity.Speed * modifier;
        entity.weapon.FireRate = entity.weapon.FireRate * modifier;
        while(slowTicks > 0)
        {
            slowTicks -= 1;
            yield return new WaitForSeconds(1);
        }
        spriteRenderer.color = Color.white;
        slowed = false;

        entity.Speed = speedBefore;
        entity.weapon.FireRate = fireRateBefore;

    }

    public float MineChance
    {
        get
        {
            return mineDropChance;
        }
        set
        {
            mineDropChance = value;
        }
    }
    public float MineDamage
    {
        get
        {
            return mineDamage;
        }
        set
        {
            mineDamage = value;
        }
    }

    public float SpiritChance
    {
        get
        {
            return spiritChance;
        }
        set
        {
            spiritChance = value;
        }
    }

    public float SpiritAmount
    {
        get
        {
            return spiritAmount;
        }
        set
        {
            spiritAmount = value;
        }
    }

    public void AssignMineValues(float mineDropChance, float mineDamage)
    {
        this.mineDropChance = mineDropChance;
        this.mineDamage = mineDamage;
    }

    public void AssignSpiritValues(float spiritChance, float spiritAmount)
    {
        this.spiritChance = spiritChance;
        this.spiritAmount = spiritAmount;
    }
}
