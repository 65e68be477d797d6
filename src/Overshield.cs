/*
 * A damage-absorbing barrier that registers itself with the Entity on its parent, gains barrier up
 * to that entity's MaxHealth, and loses it through TakeDamage. Each frame it checks for depletion,
 * then tells the parent to pop the shield and destroys itself.
 */
using UnityEngine;

public class Overshield : MonoBehaviour
{

    private float barrierAmount;
    private Entity parent;
    private Collider2D col;


    private void Awake() {

        barrierAmount = 5;

        // Needs a parent transform with an Entity; doing this in Awake registers the shield as
        // soon as it is instantiated.
        parent = transform.parent.gameObject.GetComponent<Entity>();
        parent.SetOvershield(gameObject.GetComponent<Overshield>());
    }

    private void Start()
    {
        col = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Barrier <= 0) {

            parent.PopShield();
            Destroy(gameObject);

        }

    }

    public void AssignHealth(float barrierAmount) {

        Barrier += barrierAmount;

        // Clamp example: barrier 5 plus 100 on an entity with MaxHealth 80 ends at 80.
        if (Barrier >= parent.MaxHealth) {

            Barrier = parent.MaxHealth;
        }

    }

    public float Barrier {
        get { return barrierAmount; }
        set { barrierAmount = value;  }
    }

    

    public void TakeDamage(float dmg) {

        barrierAmount -= dmg;

    }

    public void ExcludeLayers(LayerMask mask) {

        // col is only set in Start, so this must run after Start.
        col.excludeLayers = mask;
    }
}
