/*
 * A chest whose price follows the enemy wave. It subscribes to EnemyManager.updateChests in Start
 * and unsubscribes when disabled, and each event recomputes the price and its label. Entering the
 * trigger registers it as the player's nearby interactable and shows the price. Interact opens it
 * once, and only if rounded essence meets the price; opening spawns a pickup for its item two
 * units below and swaps the sprite to the opened one.
 */
using UnityEngine;
using TMPro;

public class Chest : MonoBehaviour, IInteractable
{
    private float basePrice = 50;
    private float price;
    private bool opened;
    [SerializeField] private Item item;
    [SerializeField] private GameObject itemPickup;
    [SerializeField] private Sprite openedState;
    [SerializeField] private TextMeshProUGUI priceText;

    void Start()
    {
        EnemyManager.updateChests += RaisePrice;
        // Sets the price for the wave already in progress instead of waiting for the event.
        RaisePrice(EnemyManager.instance.Wave);
    }

    private void OnDisable()
    {
        EnemyManager.updateChests -= RaisePrice;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent<PlayerMovement>(out PlayerMovement playerMovement))
        {
            playerMovement.SetNearbyInteractable(gameObject);
            // The prompt reuses the label, so it shows the last computed price.
            UIManager.instance.ChangeInteractText("E: open for " + priceText.text);
            UIManager.instance.EnableInteractText();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.TryGetComponent<PlayerMovement>(out PlayerMovement playerMovement))
        {
            playerMovement.SetNearbyInteractable(null);
            UIManager.instance.DisableInteractText();
        }
    }

    public void Interact(float essence) {

        Open(essence);

    }

    private void Open(float essence) {

        if (!opened && Mathf.Round(essence) >= price) {

            opened = true;

            Instantiate(itemPickup, (gameObject.transform.position + new Vector3(0, -2, 0)), Quaternion.identity).GetComponent<ItemPickup>().AssignItem(item);
            GetComponent<SpriteRenderer>().sprite = openedState;

        }


    }

    public void RaisePrice(int wave) {

        // Each wave adds 20% of the base price: wave 3 gives 50 + 3 * 50 * 0.2 = 80.
        price = basePrice + wave * basePrice * 0.2f;
        price = Mathf.Round(price);
        priceText.text = "$" + price.ToString();

    }
}
