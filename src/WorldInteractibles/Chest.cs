using UnityEngine;
using TMPro;

public class Chest : MonoBehaviour, IInteractable
{
    private float basePrice = 50;
    private float price;
    private Item item;
    private GameObject itemPickup;
    private Sprite openedState;
    private TextMeshProUGUI priceText;

    void Start()
    {
        EnemyManager.updateChests += RaisePrice;
    }

    private void OnDisable()
    {
        EnemyManager.updateChests -= RaisePrice;
    }

    public void Interact(float essence) {

        Open(essence);

    }

    private void Open(float essence) {

        if (Mathf.Round(essence) >= price) {

            Instantiate(itemPickup, (gameObject.transform.position + new Vector3(0, -2, 0)), Quaternion.identity).GetComponent<ItemPickup>().AssignItem(item);
            GetComponent<SpriteRenderer>().sprite = openedState;

        }


    }

    public void RaisePrice(int wave) {

        price = basePrice + wave * basePrice * 0.2f;
        price = Mathf.Round(price);
        priceText.text = "$" + price.ToString();

    }
}
