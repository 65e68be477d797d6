/*
 * An arrow that follows the player and, at fixed steps, aims at one collider on the Enemy layer
 * within radius 100. It stays hidden when no enemy is found or when that enemy's sprite is on
 * screen. The target is kept until it is destroyed, and then a new search runs.
 */
using UnityEngine;

public class PointToLastEnemies : MonoBehaviour
{

    LayerMask layermask;
    Collider2D lastEnemy;
    GameObject thePlayer;
    SpriteRenderer spriteRenderer;


    void Start()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        thePlayer = GameObject.FindGameObjectWithTag("Player");
        layermask = LayerMask.GetMask("Enemy");
    }

    void FixedUpdate()
    {

        transform.position = thePlayer.transform.position;

        if (lastEnemy == null) {

            lastEnemy = (Physics2D.OverlapCircle(gameObject.transform.position, 100, layermask));

            if (lastEnemy == null) {

                spriteRenderer.enabled = false;
                return;

            }

        }

        // Turns the arrow's local up axis toward the enemy in the 2D plane.
        transform.rotation = Quaternion.FromToRotation(Vector3.up, (Vector2)lastEnemy.transform.position - (Vector2)gameObject.transform.position);

        if (lastEnemy.GetComponent<SpriteRenderer>().isVisible) {

            spriteRenderer.enabled = false;

        } else {

            spriteRenderer.enabled = true;
        }
    }
}
