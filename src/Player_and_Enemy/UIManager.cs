/*
 * Singleton holding HUD text and slider references for other scripts to write to, plus helpers for
 * the interact prompt and a fading notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIManager : MonoBehaviour
{
    public static UIManager instance { get; private set; }

    public TextMeshProUGUI level;
    public TextMeshProUGUI interactText;
    public TextMeshProUGUI notifyText;
    public TextMeshProUGUI essenceText;
    public Slider healthBar;
    public Slider radianceBar;
    public Slider expMeter;
    public Slider overshieldBar;

    public Slider dashCoolDownBar;
    
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    public void EnableInteractText()
    {
        interactText.gameObject.SetActive(true);
    }

    public void DisableInteractText()
    {
        interactText.gameObject.SetActive(false);
    }

    public void ChangeInteractText(string text)
    {
        interactText.text = text;
    }

    public void ChangeNotifyText(string text)
    {
        notifyText.text = text;
        notifyText.enabled = true;
        // Stopping all coroutines cancels any running fade, so a new message restarts from
        // transparent; FadeText is the only coroutine this class starts.
        StopAllCoroutines();
        StartCoroutine(FadeText(notifyText));
    }


    /// <summary>
    /// Fades in over about one second, holds two seconds, then fades out, all in scaled time.
    /// </summary>
    private IEnumerator FadeText(TextMeshProUGUI text)
    {
        text.alpha = 0;
        while(text.alpha < 1)
        {
            text.alpha += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(2);
        while(text.alpha > 0)
        {
            text.alpha -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
