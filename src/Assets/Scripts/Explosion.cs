/*
 * Applies a one-time blast on spawn to every collider on the Enemy or mine layer within radius. An
 * Enemy is stunned for 0.1 seconds, pushed away from the centre by power and damaged. Any other
 * collider is expected to carry SigilOfLight and is told to Explode, so blasts can chain. The
 * object removes itself 0.375 seconds later.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public float radius;
    public float power;
    public float damage;
    [SerializeField] AudioClip explosionSound;

    // Start is called before the first frame update
    void Start()
    {
        LayerMask layermask = LayerMask.GetMask("Enemy", "mine");
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radius, layermask);

        GameManager.instance.audioSource.PlayOneShot(explosionSound);

        foreach(Collider2D colliderObject in colliders)
        {
            if(colliderObject.gameObject != null)
            {
                if(colliderObject.gameObject.TryGetComponent<Enemy>(out Enemy enemy))
                {
                    enemy.CallStun(.1f);
                    colliderObject.attachedRigidbody.AddForce((colliderObject.transform.position - gameObject.transform.position).normalized * power, ForceMode2D.Impulse);
                    if (colliderObject.gameObject)
                    {
                        try
                        {
                            enemy.TakeDamage(damage, Color.yellow, false);
                        }
                        catch
                        {
                            // If TakeDamage throws, the explosion is destroyed at once and the
                            // exception is rethrown, which ends the loop.
                            Destroy(gameObject);
                            throw;
                            
                        }
                        
                    }
                }
                else
                {
                    colliderObject.GetComponent<SigilOfLight>().Explode();
                }
            }
        }
        Destroy(gameObject, 0.375f);
    }

    /// <summary>
    /// Call this right after Instantiate, since Start reads damage on the first frame.
    /// </summary>
    public void AssignDamage(float damage)
    {
        this.damage = damage;
    }
}
