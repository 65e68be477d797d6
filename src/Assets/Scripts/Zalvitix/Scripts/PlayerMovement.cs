/*
 * Turns input actions into player movement, shooting, a radiance-costing swing, an aura buff,
 * dashing and interaction. Start binds each action's callback and enables it, and OnDisable
 * disables them. Update aims the swing pivot at the mouse's world position, which shooting and the
 * swing also use for direction. FixedUpdate sets velocity from input unless a dash has disabled
 * movement, drives the animation and drains radiance while the aura is on. A dash runs
 * Invulnerability and then DashCooldown before the next dash is allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{
    private Controls controls;
    // Movement
    private InputAction movement;
    private Rigidbody2D rb;
    [SerializeField] private TrailRenderer trailRenderer;

    // Mouse
    private Vector2 mousePosition;
    private Vector2 worldPos;

    // Player
    private Player player;
    private Camera cam;

    // ETC
    private Animator animator;
    private Collider2D col;
    private LayerMask dashMask;
    
    // Shooting
    private bool fired;
    
    // Swing Ability
    [SerializeField] private GameObject overshieldAbility,swing,swingPivot;
    private GameObject swingPos;
    /// <summary>
    /// Last non-zero input direction, so a dash taken while standing still goes the way the player
    /// last moved; it stays zero until the first move.
    /// </summary>
    private Vector2 lastMovedVector;
    
    // Dash Ability
    [SerializeField] private ParticleSystem dash;
    /// <summary>
    /// Counts up from 0 to fill the cooldown bar while currentDashCooldown counts down.
    /// </summary>
    private float currentDashCooldownUI;
    private float dashCooldown = 3f;
    private float currentDashCooldown;
    [SerializeField] private float dashLength;
    private bool canDash;
    
    // Aura Ability
    public bool lvl10;
    private bool auraOn;
    /// <summary>
    /// The bonuses are stored so that switching the aura off subtracts exactly what was added.
    /// </summary>
    private float auraDamageBonus;
    private float auraFireRateBonus;
    [SerializeField] private ParticleSystem rageParticles,rageExplode;


    private GameObject nearbyInteractable;
    
    private void Awake()
    {
        // Created in Awake so the controls exist before Start binds them and before OnDisable can
        // run.
        controls = new Controls();
    }

    private void Start()
    {
        controls.Player.Movement.Enable();
        movement = controls.Player.Movement;
        controls.Player.Interact.performed += Interact;
        controls.Player.Interact.Enable();
        controls.Player.Shoot.started += ShootWeapon;
        controls.Player.Shoot.Enable();
        controls.Player.UseAbility.started += UseAbility;
        controls.Player.UseAbility.Enable();
        controls.Player.Dash.started += Dash;
        controls.Player.Dash.Enable();
        controls.Player.UseAura.started += UseAura;
        controls.Player.UseAura.Enable();

        rb =  GetComponent<Rigidbody2D>();
        player = GetComponent<Player>();
        col = GetComponent<Collider2D>();
        // This replaces any trail assigned in the inspector with the one on this object.
        trailRenderer = GetComponent<TrailRenderer>();

        nearbyInteractable = null;

        fired = false;
        canDash = true;
        cam = Camera.main;
        animator = GetComponent<Animator>();
        dashMask = LayerMask.GetMask("Enemy", "Indestructible", "EnemyProjectile");
        // The swing spawns at the pivot's first child, so its spawn point follows the pivot's
        // rotation toward the mouse.
        swingPos = swingPivot.transform.GetChild(0).gameObject;
    
        UIManager.instance.dashCoolDownBar.maxValue = dashCooldown;
    }

    private void OnDisable()
    {
        controls.Player.Movement.Disable();
        controls.Player.Interact.Disable();
        controls.Player.Shoot.Disable();
        controls.Player.UseAbility.Disable();
        controls.Player.Dash.Disable();
        controls.Player.UseAura.Disable();
    }

    // Update is called once per frame
    void Update()
    {
        mousePosition = Mouse.current.position.ReadValue();
        worldPos = cam.ScreenToWorldPoint(mousePosition);
        // Setting transform.right points the pivot's x-axis at the mouse.
        swingPivot.transform.right = (Vector3)worldPos - swingPivot.transform.position;
    }

    void FixedUpdate()
    {
        if (movement.ReadValue<Vector2>() != Vector2.zero)
        {
            
            lastMovedVector = (movement.ReadValue<Vector2>()).normalized;
        }
        
        if (controls.Player.Movement.enabled)
        {
            // Movement is disabled during a dash so input velocity does not overwrite the dash
            // impulse. Normalizing keeps diagonal speed equal to player.Speed.
            rb.velocity = movement.ReadValue<Vector2>().normalized * player.Speed;
        } 
         
        if (Mathf.Abs(rb.velocity.magnitude) > 0)
        {
            animator.Play("Moving");
        }
        else
        {
            animator.Play("Idle");
        }

        if (auraOn)
        {
            // The drain per second is 10 + 0.75 × FireRate, so FireRate 4 drains 13 per second;
            // the aura's own fire-rate bonus raises the drain.
            player.ConsumeRadiance((10 + (player.weapon.FireRate * .75f)) * Time.deltaTime);
            if (player.Radiance <= 0)
            {
                ToggleAuraBuff();
            }
        }
    }

    public void Interact(InputAction.CallbackContext context)
    {
        if (nearbyInteractable != null)
        {
            Debug.Log("collided");
        
            // Instantiate gives the inventory its own copy of the item before the pickup object is
            // destroyed.
            if (nearbyInteractable.tag == "Item")
            {
                player.inventory.AddItem(Instantiate(nearbyInteractable.GetComponent<ItemPickup>().GetItem()));
                Destroy(nearbyInteractable);
            }
            else if (nearbyInteractable.TryGetComponent<IInteractable>(out IInteractable interactable))
            {
                interactable.Interact(player.EssenceHeld);
            }
        }
    }

    public void ShootWeapon(InputAction.CallbackContext context)
    {
        if (player.weapon != null)
        {
            if (!fired)
            {
                if (!GameManager.instance.activeUIOpen)
                {
                    FireProjectile();
                }
            }
        }
    }

    private void UseAbility(InputAction.CallbackContext context)
    {
        if (gameObject != null)
        {
            if (!GameManager.instance.activeUIOpen)
            {
                // The swing costs 25 radiance and uses 2.5× damage, 10× knockback, double size and
                // a 0.2 s lifetime.
                if (player.Radiance >= 25)
                {
                    GameObject obj = Instantiate(swing,
                        swingPos.transform.position,
                        Quaternion.identity);
                    obj.GetComponent<Projectile>().AssignStats(
                        player.weapon.AttackDamage * 2.5f,
                        player.weapon.Knockback * 10f,
                        player.weapon.Size*2f,
                        .2f,
                        player.weapon.procChance);

                    obj.transform.rotation =
                        Quaternion.FromToRotation(Vector3.up, (worldPos - (Vector2)gameObject.transform.position).normalized);
                    obj.GetComponent<Projectile>().AssignOwner(gameObject);
                    player.ConsumeRadiance(25);
                }
            }

        }
    }
    
    private void UseAura(InputAction.CallbackContext context)
    {
        // The aura needs lvl10 and at least 100 radiance, and pressing again while it is on does
        // nothing. FixedUpdate ends it when radiance runs out.
        if (!auraOn && lvl10 && player.Radiance >= 100)
        {
            ToggleAuraBuff();
        }
    }

    // Player is Ethereal while dashing
    public void Dash(InputAction.CallbackContext context)
    {
        if (canDash)
        {
            controls.Player.Movement.Disable();
            rb.velocity = new Vector2(0,0);
            // The impulse strength is 20 + 0.75 × Speed, so Speed 8 gives 26 along
            // lastMovedVector.
            rb.AddForce(lastMovedVector * (20 + (player.Speed * .75f)), ForceMode2D.Impulse);
            StartCoroutine(Invulnerability(dashLength));
        }
    }
    
    public void AddToInventory(Item item)
    {
        player.inventory.AddItem(item);
        if (item is Collectibles)
        {
            (item as Collectibles).ActivateItem();
        }
        GameManager.instance.notifier.PickUpItem(item);
    }

    
    /// <summary>
    /// Fires only while Shoot is still held. Each shot starts FirePause, whose end calls back here,
    /// so holding the button keeps firing at FireRate shots per second and releasing it stops the
    /// chain.
    /// </summary>
    void FireProjectile()
    {
        if (gameObject != null)
        {
            if (controls.Player.Shoot.IsPressed())
            {
                // Play Sound 
                GameManager.instance.audioSource.PlayOneShot(GameManager.instance.audioClips[0]);

                // Instantiate Projectile
                GameObject proj = Instantiate(player.weapon.GetProjectile(), gameObject.transform.position, Quaternion.identity);

                // Assign Projectile Stats
                proj.GetComponent<Projectile>().AssignStats(
                    player.weapon.AttackDamage,
                    player.weapon.Knockback,
                    player.weapon.Size,
                    player.weapon.Lifetime,
                    player.weapon.procChance);

                // Assign owner of the projectile
                proj.GetComponent<Projectile>().AssignOwner(gameObject);

                // Facing towards the mouse
                proj.transform.rotation =
                    Quaternion.FromToRotation(Vector3.up, (worldPos - (Vector2)gameObject.transform.position).normalized);

                // Direction the Projectile is moving 
                proj.GetComponent<Projectile>().AssignDirectionSpeed((worldPos - (Vector2)gameObject.transform.position).normalized, player.weapon.Speed);


                // FireRate 2 gives a 0.5 s pause.
                StartCoroutine(FirePause(1f / player.weapon.FireRate));
            }
        }

    }

    public void SetNearbyInteractable(GameObject _gameObject)
    {
        nearbyInteractable = _gameObject;
        
    }

    /// <summary>
    /// Turning the aura on lowers defense by 10 and adds 40% to damage and 25% to fire rate, based
    /// on current values: damage 10 gains 4. Turning it off returns the stored bonuses and the 10
    /// defense.
    /// </summary>
    public void ToggleAuraBuff()
    {
        if (auraOn)
        {
            player.Defense += 10;
            player.weapon.AttackDamage -= auraDamageBonus;
            player.weapon.FireRate -= auraFireRateBonus;
            rageParticles.Stop();
            auraOn = false;
        }
        else
        {
            player.Defense -= 10;
            auraDamageBonus = player.weapon.AttackDamage * 0.4f;
            auraFireRateBonus = player.weapon.FireRate * 0.25f;
            player.weapon.AttackDamage += auraDamageBonus;
            player.weapon.FireRate += auraFireRateBonus;
            rageExplode.Play();
            rageParticles.Play();
            auraOn = true;
        }
    }
    
    IEnumerator FirePause(float time)
    {
        fired = true;
        yield return new WaitForSeconds(time);
        fired = false;
        FireProjectile();
    }

    private IEnumerator DashCooldown()
    {
        currentDashCooldown = dashCooldown;
        UIManager.instance.dashCoolDownBar.gameObject.SetActive(true);
        // Ticks every 0.1 s until the countdown reaches zero, about 30 ticks for 3 s, filling the
        // bar toward its maxValue of dashCooldown.
        while (currentDashCooldown > 0)
        {
            currentDashCooldownUI += 0.1f;
            UIManager.instance.dashCoolDownBar.value = currentDashCooldownUI;
            yield return new WaitForSeconds(.1f);
            currentDashCooldown -= 0.1f;
        }
        canDash = true;
        currentDashCooldownUI = 0;
        UIManager.instance.dashCoolDownBar.value = 0;
        UIManager.instance.dashCoolDownBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// For the dash window, the enemy, indestructible and enemy projectile layers are excluded from
    /// this collider and from the overshield, so the player passes through them. Afterward,
    /// collisions are restored, movement is re-enabled and the cooldown starts.
    /// </summary>
    private IEnumerator Invulnerability(float time)
    {
        dash.Play();
        canDash = false;
        col.excludeLayers = dashMask;
        if (player.GetOvershield())
        {
            player.GetOvershield().ExcludeLayers(dashMask);
        }
        
        yield return new WaitForSeconds(time);
        
        col.excludeLayers = 0;
        if (player.GetOvershield())
        {
            player.GetOvershield().ExcludeLayers(0);
        }
        controls.Player.Movement.Enable();
        dash.Stop();
        StartCoroutine(DashCooldown());
    }

    /// <summary>
    /// While a cooldown runs, lowering the remaining time moves the UI fill forward by the same
    /// amount: cutting it from 2 to 1.5 advances the bar by 0.5.
    /// </summary>
    public float CurrentDashCooldown
    {
        get => currentDashCooldown;
        set
        {
            if (currentDashCooldown > 0)
            {
                currentDashCooldownUI += currentDashCooldown - value;
            }
            currentDashCooldown = value;
        }
    }
}
