/*
 * Shared health, defense, movement and level logic for the player and enemies, which subclasses
 * extend through its virtual methods. Start caches the rigidbody, sprite renderer and base
 * material, and resets health to max and level to 1. Incoming damage is reduced by defense and
 * goes either to an attached overshield or to health, with floating damage text and a brief
 * material flash. LevelUp and SetLevel scale the entity's own stats and those of its assigned
 * weapon, so weapon must be set before either runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Entity : MonoBehaviour
{
    //General stats
    [SerializeField] private float maxHealth;
    [SerializeField] protected float currentHealth;
    [SerializeField] protected float healthPerLevelMod;
    private float damage;
    [SerializeField] protected float defense;
    [SerializeField] protected float baseDefense;
    [SerializeField] protected float speed;
    [SerializeField] protected float baseSpeed;
    [SerializeField] protected float baseRegen;
    [SerializeField] protected float regen;

    //Visual text
    [SerializeField] protected GameObject damageText;
    [SerializeField] protected Transform damageTextTransfrom;

    //Visual effect
    [SerializeField] private Material flashDamage;
    private Material baseMat;
    private SpriteRenderer spriteRenderer;

    //Other entities stuff
    protected int level;
    protected Rigidbody2D rb;
    public Weapon weapon;
    public Inventory inventory;
    protected Overshield overshield;

    public delegate void UpdateItems(GameObject owner);
    public static event UpdateItems updateItems;

    protected void Start() 
    {
        rb = GetComponent<Rigidbody2D>();
        overshield = null;
        inventory = new Inventory();
        currentHealth = maxHealth;
        level = 1;
        spriteRenderer = GetComponent<SpriteRenderer>();
        baseMat = spriteRenderer.material;

    }

    public virtual void TakeDamage(float dmg, Color textColor, bool _isCrit = false)
    {
        if (overshield != null)
        {
            // Defense is a percentage: with defense 25, 40 damage becomes 40 - 10 = 30. Shielded
            // hits return here and skip the damage text and flash below.
            float shieldslashedAmount = dmg - (dmg * (defense/100));
            overshield.TakeDamage(shieldslashedAmount);
            return;
        }
        float slashedAmount = dmg - (dmg * (defense/100));
        currentHealth -= slashedAmount;
        // The text spawns at a random offset of up to half a unit on each axis, so consecutive
        // hits don't land exactly on top of each other.
        GameObject text = Instantiate(damageText, damageTextTransfrom.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0), Quaternion.identity);
        TextMeshPro str = text.GetComponentInChildren<TextMeshPro>();
        str.color = textColor;
        str.text = Mathf.RoundToInt(slashedAmount).ToString();
        if (_isCrit)
        {
            // Multiplying by Color.red keeps only the red and alpha channels of the given color,
            // so crits show as a red tint in bold italics.
            str.color = Color.red * textColor;
            str.fontStyle = FontStyles.Bold | FontStyles.Italic;
        }
        StartCoroutine(Flash());
    }

    public virtual void Heal(float amount)
    {
        currentHealth += amount;
        // Health is capped at maxHealth; a negative amount is not blocked and lowers health.
        if (currentHealth >= maxHealth)
        {
            currentHealth = maxHealth;
        }
    }

    public void TakeKnockBack(float amount, Vector2 direction)
    {
        // Direction is normalized, so only amount sets the impulse strength; a zero direction
        // yields no force.
        rb.AddForce(direction.normalized * amount, ForceMode2D.Impulse);
    }

    public float MaxHealth
    {
        get
        {
            return maxHealth;
        }
        set
        {
            maxHealth = value;
        }
    }

    public float CurrentHealth
    {
        get
        {
            return currentHealth;
        }
        set
        {
            currentHealth = value;
        }
    }
    
    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = Mathf.Clamp(value, 0, 15);
        }
    }

    public float GetBaseSpeed()
    {
        return baseSpeed;
    }

    public float Defense
    {
        get
        {
            return defense;
        }
        set
        {
            // Capped at 80 through this setter, so at most 80% of damage is removed; negative
            // defense increases damage, e.g. -50 turns 10 damage into 15.
            defense = Mathf.Clamp(value, -1000, 80);
        }
    }

    public float BaseDefense
    {
        get
        {
            return baseDefense;
        }
    }
    public float Regen
    {
        get
        {
            return regen;
        }
        set
        {
            regen = value;
        }
    }

    public float BaseRegen
    {
        get
        {
            return baseRegen;
        }
    }

    protected virtual void LevelUp()
    {
        level++;
        // Speed and fire rate only grow while under 8 and 3, and are recomputed from base values
        // rather than added to: base speed 5 at level 2 gives 5 + 5 * 0.05 * 2 = 5.5.
        if(Speed < 8)
        {
            Speed = baseSpeed + (baseSpeed * 0.05f * level);
        }
        weapon.AttackDamage += 1;
        if(weapon.FireRate < 3)
        {
            weapon.FireRate = weapon.BaseFireRate + (weapon.BaseFireRate * 0.1f * level);
        }
        weapon.Knockback += 0.4f;
        // Projectile speed compounds, growing by 20% of its current value each level, unlike the
        // base-relative stats above.
        weapon.Speed += weapon.Speed * 0.2f;
        maxHealth += 10;
        currentHealth += 10;
    }

    public virtual void SetLevel(int _level)
    {
        level = _level;
        // Weapon stats are set from their base values, so repeated calls don't compound; maxHealth
        // below is added to the current max instead, so each call adds healthPerLevelMod * level
        // again.
        weapon.AttackDamage = weapon.BasePhysicalDamage + (weapon.BasePhysicalDamage * 0.2f * level);
        weapon.FireRate = weapon.BaseFireRate + (weapon.BaseFireRate * 0.2f * level);
        weapon.Knockback = weapon.BaseKnockback + (weapon.BaseKnockback * 0.4f * level);
        weapon.Speed = weapon.BaseSpeed + (weapon.BaseSpeed * 0.1f * level);
        maxHealth += healthPerLevelMod * level;
    }

    public void SetOvershield(Overshield theShield)
    {
        overshield = theShield;
    }

    public Overshield GetOvershield()
    {
        if(overshield != null)
        {
            return overshield;
        }
        else
            return null;
    }
    public void PopShield()
    {
        overshield = null;
    }
    public int GetLevel() 
    {
        return level;
    }

    //Tries to create a shield when an enemy or the player starts with one.
    public virtual void TryCreateOvershield(float shieldAmount)
    {
        if (overshield == null)
        {
            // A new shield is parented to this entity; this method never assigns the overshield
            // field itself, which is only set through SetOvershield.
            GameObject shieldObject = Instantiate(GameManager.instance.effectsHandler.overshield, gameObject.transform);
            shieldObject.GetComponent<Overshield>().AssignHealth(shieldAmount);
            return;
        } else GetOvershield().AssignHealth(shieldAmount);
    }

    public virtual void RedoMasks(LayerMask layermask)
    {
        if(overshield != null)
        {
            overshield.ExcludeLayers(layermask);
        }
    }


    private IEnumerator Flash()
    {
        // Swaps in the flash material for 0.1 seconds of scaled time, so the flash holds while the
        // game is paused with timeScale 0.
        spriteRenderer.material = flashDamage;
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.material = baseMat;
    }
}
