/*
 * Shows an item's icon, name and description in a CanvasGroup panel that fades in, holds for two
 * seconds and fades out. Start hides every field, PickUpItem fills the fields or clears them for
 * null, and ActivateNotifier runs the fade. A null item clears the fields without starting a fade.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PickUpNotifier : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI description, itemName;
    private CanvasGroup canvasGroup;
    private float alphaLevel;
    void Start()
    {
        icon.enabled = false;
        description.text = string.Empty;
        itemName.text = string.Empty;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void PickUpItem(Item item)
    {
        if(item != null)
        {
            icon.enabled = true;
            icon.sprite = item.getItemSprite();
            itemName.text = item.getItemName();
            description.text = item.getDescription();
            ActivateNotifier();
        }else
        {
            icon.enabled = false;
            icon.sprite = null;
            itemName.text = string.Empty; 
            description.text = string.Empty;
        }
    }

    public void ActivateNotifier()
    {
        // Stopping the running fade first makes a new pickup restart from the current alpha, so
        // two fades never run together.
        StopAllCoroutines();
        StartCoroutine(FadeIn());
    }

    private IEnumerator FadeIn()
    {
        while(canvasGroup.alpha < 1f)
        {
            // Steps of 0.05 every 0.05 s take about one second to go from 0 to 1, and the fade-out
            // loop takes the same.
            canvasGroup.alpha += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(2f);
        while(canvasGroup.alpha > 0f)
        {
            canvasGroup.alpha -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
