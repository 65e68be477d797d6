/*
 * World pickup for an item. After 5 seconds it drifts toward the object tagged Player. Touching
 * anything with PlayerMovement makes that object the item's owner, adds the item to its inventory
 * and removes the pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemPickup : MonoBehaviour
{
    [SerializeField]
    Item item;
    bool goFindThePlayer;
    GameObject thePlayer;

    private void Start()
    {
        thePlayer = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(GoFindThePlayer());
    }
    private void FixedUpdate()
    {
        if (goFindThePlayer)
        {
            // Each step is 3 × offset × delta time, so it slows as it closes in: 4 units away with
            // a 0.02 step, it moves 0.24.
            transform.Translate((thePlayer.transform.position - gameObject.transform.position) * Time.deltaTime * 3);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent<PlayerMovement>(out PlayerMovement playerMov) && item != null)
        {            
            item.AssignOwner(collision.gameObject);
            playerMov.AddToInventory(item);
            Destroy(gameObject);
        }
            
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
    }

    public Item GetItem()
    {
        return item;
    }

    public void AssignItem(Item _item)
    {
        item = _item;
        gameObject.GetComponent<SpriteRenderer>().sprite = item.getItemSprite();
    }

    IEnumerator GoFindThePlayer()
    {
        yield return new WaitForSeconds(5f);
        goFindThePlayer = true;
    }
    
}
