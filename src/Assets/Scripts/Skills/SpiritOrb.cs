/*
 * Pulls this orb toward the object tagged Player with a physics force and turns its up axis to
 * face it. On any trigger contact it gives that player an overshield of SpiritAmount and destroys
 * itself.
 */
using UnityEngine;

public class SpiritOrb : MonoBehaviour
{
    private Transform target;
    private Rigidbody2D rb;
    private float amount;
    private void Start() {
        rb = GetComponent<Rigidbody2D>();
        target = GameObject.FindWithTag("Player").transform;    
    }
    private void FixedUpdate()
    {
        if(target != null)
        {
            // The force grows with distance: an offset of (3, 4) pushes with (60, 80), so distant
            // orbs accelerate harder.
            rb.AddForce((target.position - gameObject.transform.position) * 20f);
            transform.rotation = Quaternion.FromToRotation(Vector3.up, (new Vector3(target.position.x, target.position.y, 0f) - new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0f)).normalized);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        target.gameObject.GetComponent<Player>().TryCreateOvershield(amount);
        Destroy(gameObject);
    }
    public float SpiritAmount
    {
        set
        {
            amount = value;
        }
        get
        {
            return amount;
        }
    }
}
