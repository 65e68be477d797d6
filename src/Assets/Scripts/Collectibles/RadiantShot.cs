/*
 * Gives the owner a 20 piercing shot chance. Each time Projectile.shootPierce is raised for that
 * owner, it fires a piercingShot from the item toward the mouse. Update refreshes the mouse's
 * world position every frame, so shots aim where the cursor was on the latest frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class RadiantShot : ItemInstance
{
    private Vector2 mousePosition;
    private Vector2 worldPos;
    Camera cam;
    [SerializeField] GameObject piercingShot;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        cam = Camera.main;
    }

    private new void Update()
    {
        base.Update();
        mousePosition = Mouse.current.position.ReadValue();
        // Assigning to a Vector2 drops the z coordinate from ScreenToWorldPoint.
        worldPos = cam.ScreenToWorldPoint(mousePosition);
    }

    public override void ItemEffect()
    {
        base.ItemEffect();
        parentEntity.weapon.procChance.PiercingShotChance = 20f;
    }

    private void FireProjectile()
    {
        GameObject projectile = Instantiate(piercingShot, gameObject.transform.position, Quaternion.identity);
        Projectile projectileScript = projectile.GetComponent<Projectile>();
        // Damage is attack damage times StackAmount, so 2 stacks double it.
        projectileScript.AssignStats(parentEntity.weapon.AttackDamage * StackAmount, parentEntity.weapon.Knockback, 1f, 5f, parentEntity.weapon.procChance);
        projectileScript.AssignOwner(parentEntity.gameObject);
        projectile.GetComponent<Rigidbody2D>().AddForce((worldPos - (Vector2)gameObject.transform.position).normalized * 20, ForceMode2D.Impulse);
        projectile.transform.rotation = Quaternion.FromToRotation(Vector3.up, (worldPos - (Vector2)gameObject.transform.position).normalized);
    }

    public void ShootShot(GameObject projectileParent)
    {
        if (projectileParent == parentEntity.gameObject)
        {
            FireProjectile();
        }
    }

    /// <summary>
    /// Calls base.OnEnable so the pickedUpCollectible subscription from ItemInstance is still made.
    /// </summary>
    private new void OnEnable()
    {
        base.OnEnable();
        Projectile.shootPierce += ShootShot;
    }

    private new void OnDisable()
    {
        base.OnDisable();
        Projectile.shootPierce -= ShootShot;
    }
}
