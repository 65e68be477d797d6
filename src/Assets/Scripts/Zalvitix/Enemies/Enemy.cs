/*
 * Base for hostile units that chase the player. Start caches the player and pathfinding parts,
 * levels the enemy to the current wave, fills its health and sets the player as the path target
 * after a short delay. Update feeds Speed to the path follower and faces the sprite toward the
 * player. TakeDamage runs the death sequence once: sound, static death events, essence and drops,
 * effects, on-death procs, harvester credit, then Destroy. Stuns switch pathing off and back on
 * through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : Entity
{

    /// <summary>
    /// Static, so subscribers hear every enemy's death; the argument is the xpValue computed in
    /// SetLevel.
    /// </summary>
    public delegate void Death(float experience);
    public static event Death OnDeathExp;
    
    public delegate void DeathCounted();
    public static event DeathCounted OnDeath;
    
    // Enemy
    protected GameObject thePlayer;

    // Pathfinding
    protected Pathfinding.AIPath AIPath;
    protected Pathfinding.Seeker seeker;
    protected Pathfinding.AIDestinationSetter AIDestinationSetter;
    
    protected SpriteRenderer spriteRenderer; 
    
    /// <summary>
    /// Bosses skip EnemyManager.EnemyKilled and instead drop a random entry of the drop handler's
    /// bossDrops.
    /// </summary>
    [SerializeField] private bool isBossEnemy;

    // External Scripts
    private DropHandler theDropHandler;
    private StatusEffectManager statusEffectManager; 
    
    [SerializeField] protected AudioClip attackSound;
    [SerializeField] protected AudioClip[] deathSound;

    public bool dead;
    // Experience amount enemy gives player on death    
    [SerializeField] private float xpValue;
    [SerializeField] private float baseXpValue;

    [SerializeField] private HealthBar theHealthBar;

    // For the soul pool
    private float essenceValue;
    [SerializeField] private float baseEssenceValue;
    public bool inHarvest;
    private SoulHarvester lastTouchedSoulHarvester;


    
    /// <summary>
    /// SetLevel runs before health is filled, so currentHealth starts at MaxHealth as it stands
    /// after leveling.
    /// </summary>
    protected void Start()
    {
        base.Start();
        // FindPlayer
        thePlayer = GameObject.FindGameObjectWithTag("Player");

        AIPath = gameObject.GetComponent<Pathfinding.AIPath>();
        seeker = gameObject.GetComponent<Pathfinding.Seeker>();
        AIDestinationSetter = gameObject.GetComponent<Pathfinding.AIDestinationSetter>();

        // Delay for destination setter (Pathfinding) 
        StartCoroutine(nameof(LateStart));

        spriteRenderer = GetComponent<SpriteRenderer>();

        dead = false;

        theDropHandler = GameManager.instance.dropHandler;
        statusEffectManager = GetComponent<StatusEffectManager>();
        
        SetLevel(EnemyManager.instance.Wave);
        currentHealth = MaxHealth;
        
        lastTouchedSoulHarvester = null;
        essenceValue = baseEssenceValue;
    }

    /// <summary>
    /// Copying Speed every frame lets any runtime change to Speed reach the path follower at once.
    /// </summary>
    protected virtual void Update()
    {
        if (thePlayer != null)
        {
            // Assigning speed
            AIPath.maxSpeed = Speed;
        
            // Flipping Sprite depending on player
            if (thePlayer.transform.position.x - gameObject.transform.position.x < 0)
            {
                // A negative x difference means the player is to the left: player at x=2 and enemy
                // at x=5 give -3, so the sprite stays unflipped.
                spriteRenderer.flipX = false;
            }
            else
            {
                spriteRenderer.flipX = true;
            }
        }

    }

    protected void SetPlayerTarget()
    {
        if (thePlayer != null)
        {
            AIDestinationSetter.target = thePlayer.transform;
        }
    }

    public override void TakeDamage(float dmg, Color textColor, bool _isCrit = false)
    {
        base.TakeDamage(dmg, textColor, _isCrit);

        // The dead flag keeps the death branch to one run, even if more hits land before Destroy
        // takes effect at the end of the frame.
        if (currentHealth <= 0 && !dead)
        {
            GameManager.instance.audioSource.PlayOneShot(deathSound[UnityEngine.Random.Range(0, deathSound.Length)]);
            
            dead = true;
            
            // Award player with Exp
            OnDeathExp?.Invoke(xpValue);
            // Both events fire before the object is destroyed, XP first.
            OnDeath?.Invoke();
            if (thePlayer != null)
            {
                thePlayer.GetComponent<Player>().GainEssence(essenceValue);
            }

            if (!isBossEnemy)
            {
                EnemyManager.instance.EnemyKilled();
            }
                
            // Chance to drop items
            if (isBossEnemy)
            {
                Instantiate(theDropHandler.dropObject, gameObject.transform.position, Quaternion.identity)
                    .GetComponent<ItemPickup>().AssignItem(theDropHandler.bossDrops[UnityEngine.Random.Range(0, theDropHandler.bossDrops.Length)]);
            }
         
        
            // Spawn blood particles
            GameObject bloodParticles = Instantiate(GameManager.instance.effectsHandler.bloodParticles, gameObject.transform.position + new Vector3(0,0, -3), Quaternion.identity);
            // Copying the enemy's scale makes larger enemies spill larger blood effects.
            bloodParticles.transform.localScale = gameObject.transform.localScale;
            if (theHealthBar)
            {
                // The health bar staggers by half of the killing hit's damage.
                theHealthBar.StaggerHealth(dmg * .5f);
            }
           
            Destroy(bloodParticles,.6f);

            // DeathRolls uses the mine and spirit values that hits wrote into this enemy's
            // StatusEffectManager.
            DeathRolls();
            
            // Essence goes to the harvester that last toggled this enemy, and only while inHarvest
            // is set.
            if (inHarvest && lastTouchedSoulHarvester)
            {            
                lastTouchedSoulHarvester.Harvest(essenceValue);
            }
            
            Destroy(gameObject);
        }
    }

    public override void SetLevel(int _level)
    {
        base.SetLevel(_level);
        // XP grows linearly with level: base 10 at level 3 gives 10 × 1.3 × 3 = 39. Essence adds
        // 0.75 per level, so base 5 at level 4 gives 8.
        xpValue = baseXpValue * 1.3f * level;

        essenceValue = baseEssenceValue + level * .75f;
    }

    private void EnablePathing()
    {
        AIPath.enabled = true;
        // Clears leftover velocity, such as knockback, so the path follower resumes from rest.
        rb.velocity = Vector3.zero;
    }

    public void DisablePathing()
    {
        try
        {
            AIPath.enabled = false;
        }
        catch
        {
            Destroy(gameObject);
            throw new Exception();
        }

    }

    /// <summary>
    /// Each call starts its own coroutine, and each one re-enables pathing when its own timer ends.
    /// With overlapping stuns, the one that ends first ends the stun.
    /// </summary>
    public void CallStun(float stunTime)
    {
        StartCoroutine(Stun(stunTime));
    }
    
    public void TakePoisonDamage(float amount)
    {
        
    }
    
    IEnumerator LateStart()
    {
        // The 0.3 s wait comes before the player is set as the path destination.
        yield return new WaitForSeconds(.3f);
        SetPlayerTarget();
    }

    IEnumerator Stun(float stunDuration)
    {
        DisablePathing();
        yield return new WaitForSeconds(stunDuration);
        EnablePathing();
    }

    private void DeathRolls()
    {
        // The roll is a float from 1 to 100, so a MineChance of 25 spawns a mine on roughly a
        // quarter of deaths.
        if (statusEffectManager.MineChance > UnityEngine.Random.Range(1f, 100f))
        {
            Instantiate(GameManager.instance.effectsHandler.holyMine, transform.position, Quaternion.identity)
                .GetComponent<SigilOfLight>().AssignDamage(statusEffectManager.MineDamage);
        }

        // Any positive SpiritChance spawns an orb carrying SpiritAmount; the chance itself is not
        // rolled here.
        if (statusEffectManager.SpiritChance > 0)
        {
            Instantiate(GameManager.instance.effectsHandler.spirits, transform.position + new Vector3(0, 0, -1), Quaternion.identity)
                .GetComponent<SpiritOrb>().SpiritAmount = statusEffectManager.SpiritAmount;
        }
    }

    /// <summary>
    /// Each call flips inHarvest, so entering and leaving a harvester's area must each call it
    /// once. The harvester reference is stored in both cases.
    /// </summary>
    public void TogglePool(SoulHarvester soulHarvester)
    {
        if (!inHarvest)
        {
            Debug.Log("uhdohfj");
            inHarvest = true;
        }
        else
        {
            inHarvest = false;
        }

        lastTouchedSoulHarvester = soulHarvester;
    }

    public bool IsStandingInPool()
    {
        return inHarvest;
    }
}
