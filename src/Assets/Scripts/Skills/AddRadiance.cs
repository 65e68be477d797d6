/*
 * Raises the static buildRadiance event on each collision with an object on the Enemy layer, if
 * anything is subscribed.
 */
using UnityEngine;

public class AddRadiance : MonoBehaviour
{
    public static event BuildRadiance buildRadiance;
    public delegate void BuildRadiance();

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            buildRadiance?.Invoke();
        }
    }
}
