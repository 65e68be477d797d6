/*
 * Turns the TextMeshPro text dark red while the pointer is over it, and white when the pointer
 * leaves or the object is disabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class HighlightText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private TextMeshProUGUI theText;
    void Start()
    {
        theText = GetComponent<TextMeshProUGUI>();
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        theText.color = new Color(0.575f, 0.019f, 0.019f);
    }
    /// <summary>
    /// Resetting here means re-enabled text starts white, even if it was highlighted when disabled.
    /// </summary>
    private void OnDisable()
    {
        theText.color = Color.white;
    }
    public void OnPointerExit(PointerEventData pointerEventData)
    {
        theText.color = Color.white;
    }
}
