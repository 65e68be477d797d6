/*
 * On any trigger contact or Explode call, waits 0.2 s, spawns theMine here, passes this object's
 * damage to its Explosion, then destroys itself. The exploding flag makes repeat calls do nothing,
 * and damage is read when the delay ends.
 */
using System.Collections;
using UnityEngine;

public class SigilOfLight : MonoBehaviour
{
    [SerializeField] private GameObject theMine;
    private float damage;
    private bool exploding;

    private void OnTriggerEnter2D(Collider2D collision) {
        Explode();
    }

    public void Explode()
    {
        if (exploding)
        {
            return;
        }
        exploding = true;
        StartCoroutine(StartExplosion());   
    }

    public void AssignDamage(float damage)
    {
        this.damage = damage;
    }
    
    private IEnumerator StartExplosion()
    {
        yield return new WaitForSeconds(0.2f);

        Instantiate(theMine, transform.position, Quaternion.identity).GetComponent<Explosion>().AssignDamage(damage);
        
        Destroy(gameObject);
    }
}
