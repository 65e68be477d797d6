/*
 * Player-specific layer on Entity that mirrors health, radiance, experience, level and overshield
 * into UIManager's bars and text. It listens to static enemy and radiance events for experience,
 * kill streaks and radiance gain, and to input actions for the inventory and pause menus, which it
 * forwards to GameManager. Experience accumulates toward a threshold that grows 1.75x per level,
 * and reaching level 10 unlocks a one-time state on PlayerMovement. Health also regenerates on a
 * two-second loop started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

public class Player : Entity
{
    private float timeForMultiKill = 2;
    private Controls controls;
    private float radiance;
    [SerializeField] private float maxRadiance;
    private float experiencePoints;
    [SerializeField] private float xpNeededForNextLevel;
    [SerializeField] private float healthRegen;
    private float essenceHeld;
    private int multiKillCount;
    private Coroutine multiKillTimer;

    private bool lvl10;

    /// <summary>
    /// The static event subscriptions are removed in OnDisable so enemy deaths after the player is
    /// gone don't call into it.
    /// </summary>
    private void OnEnable()
    {
        AddRadiance.buildRadiance += TriggerRadianceGain;
        Enemy.OnDeathExp += GainXp;
        Enemy.OnDeath += MultiDeath;
    }

    private void OnDisable()
    {
        AddRadiance.buildRadiance -= TriggerRadianceGain;
        Enemy.OnDeathExp -= GainXp;
        Enemy.OnDeath -= MultiDeath;
        controls.Player.Inventory.Disable();
        controls.Player.Pause.Disable();
    }

    private void Awake()
    {
        controls = new Controls();
    }

    private void Start()
    {
        // base.Start must run first so health and level are initialized before they are copied
        // into the UI.
        base.Start();
        UIManager.instance.healthBar.maxValue = MaxHealth;
        UIManager.instance.healthBar.value = currentHealth;
        UIManager.instance.radianceBar.maxValue = maxRadiance;
        UIManager.instance.radianceBar.value = radiance;
        UIManager.instance.level.text = "LvL. " + level;
        UIManager.instance.expMeter.maxValue = xpNeededForNextLevel;
        UIManager.instance.overshieldBar.maxValue = MaxHealth;


        controls.Player.Inventory.performed += OpenInventory;
        controls.Player.Inventory.Enable();

        controls.Player.Pause.performed += PauseMenu;
        controls.Player.Pause.Enable();

        radiance = 0;
        essenceHeld = 0;

        StartCoroutine(PassiveRegen());
    }

    private void OpenInventory(InputAction.CallbackContext context)
    {
        if (GameManager.instance.inventoryUI.gameObject.activeSelf)
        {
            GameManager.instance.CloseInventory();
            return;
        }

        GameManager.instance.OpenInventory();
    }
    private void PauseMenu(InputAction.CallbackContext context)
    {
        if (GameManager.instance.pauseMenu.gameObject.activeSelf)
        {
            
            GameManager.instance.ClosePauseMenu();
        }
        else
        {
            
            GameManager.instance.OpenPauseMenu();
        }

        // With the inventory open, OpenPauseMenu above is refused by activeUIOpen and this close
        // then resumes time, so the key just closes the inventory.
        if (GameManager.instance.inventoryUI.gameObject.activeSelf)
        {
            GameManager.instance.CloseInventory();
        }
    }

    public override void TakeDamage(float dmg, Color textColor, bool _isCrit = false)
    {
        // Player damage text is always red, whatever color the caller passes.
        base.TakeDamage(dmg, Color.red, _isCrit);
        UIManager.instance.healthBar.value = currentHealth;
        if (overshield != null) UIManager.instance.overshieldBar.value = overshield.Barrier;
        if (currentHealth <= 0)
        {
            GetComponent<Collider2D>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
            // Collider and sprite are switched off and the death screen shown before the object is
            // destroyed at the end of the frame.
            GameManager.instance.PlayerDied();
            Destroy(gameObject);
        }
    }

    public override void Heal(float amount)
    {
        base.Heal(amount);
        UIManager.instance.healthBar.value = currentHealth;
        // Only amounts of about 1 or more show floating text; e.g. 1.4 shows "1".
        if(amount > 0.99f)
        {
            GameObject text = Instantiate(damageText, damageTextTransfrom.position, Quaternion.identity);
            TextMeshPro str = text.GetComponentInChildren<TextMeshPro>();
            str.color = Color.green;
            str.text = Mathf.RoundToInt(amount).ToString();
        }
    }

    public void ConsumeRadiance(float amount)
    {
        Radiance -= amount;
    }

    public void GainRadiance(float amount)
    {
        if (Radiance >= maxRadiance)
        {
            Radiance = maxRadiance;
            return;
        }
        Radiance = Mathf.Min(Radiance + amount, maxRadiance);
    }

    public void GainEssence(float amount)
    {
        essenceHeld += amount;
        UIManager.instance.essenceText.text = Mathf.RoundToInt(essenceHeld).ToString();
    }

    public float EssenceHeld
    {
        get
        {
            return essenceHeld;
        }
    }

    public void GainXp(float _xp)
    {
        experiencePoints += _xp;
        // A loop so one large gain can grant several levels: needing 10 with 0 held, gaining 30
        // leaves 20 then 2.5 after two level-ups, with the requirement rising to 17.5 then 30.625.
        while(experiencePoints >= xpNeededForNextLevel)
        {
            experiencePoints -= xpNeededForNextLevel;
            // The requirement grows before LevelUp so the override writes the new threshold to the
            // exp meter.
            IncreaseXPNeeded();
            LevelUp();
        }
        // The lvl10 flag makes the unlock and its notification happen once.
        if(!lvl10 && level >= 10)
        {
            gameObject.GetComponent<PlayerMovement>().lvl10 = true;
            lvl10 = true;
            UIManager.instance.ChangeNotifyText("Berserk State Unlocked");
        }
        UIManager.instance.expMeter.value = experiencePoints;
    }


    protected override void LevelUp()
    {
        base.LevelUp();
        UIManager.instance.healthBar.maxValue = MaxHealth;
        UIManager.instance.expMeter.maxValue = xpNeededForNextLevel;
        UIManager.instance.overshieldBar.maxValue = MaxHealth;
        UIManager.instance.level.text = "LvL. " + level;
    }

    public float Radiance
    {
        get
        {
            return radiance;
        }
        set
        {
            radiance = value;
            UIManager.instance.radianceBar.value = radiance;
        }
    }

    public void TriggerRadianceGain()
    {
        GainRadiance(3);
    }

    private IEnumerator PassiveRegen()
    {
        while (true)
        {
            // regen is a fraction of max health per tick: max 100 with regen 0.02 restores 2 every
            // two seconds; the first tick runs at once, and the wait uses scaled time so it stops
            // while paused.
            CurrentHealth += MaxHealth * regen;
            if (currentHealth >= MaxHealth)
            {
                currentHealth = MaxHealth;
            }
            UIManager.instance.healthBar.value = currentHealth;
            yield return new WaitForSeconds(2);
        }
    }

    private void MultiDeath()
    {
        multiKillCount++;
        // Each kill restarts the timer, so the count resets only after timeForMultiKill seconds
        // pass with no kill.
        if (multiKillTimer != null) StopCoroutine(multiKillTimer);
        multiKillTimer = StartCoroutine(MultiKillTimer());
    }

    private IEnumerator MultiKillTimer()
    {
        yield return new WaitForSeconds(timeForMultiKill);
        multiKillCount = 0;
    }
    
    private void IncreaseXPNeeded()
    {
        xpNeededForNextLevel *= 1.75f;
    }


    public override void TryCreateOvershield(float shieldAmount)
    {
        base.TryCreateOvershield(shieldAmount);
        // Reads the shield back through GetOvershield, so the base call must have left one
        // assigned.
        UIManager.instance.overshieldBar.value = GetOvershield().Barrier;
    }
}
