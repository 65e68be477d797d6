/*
 * Drives the main menu, where each button plays a click and then quits, toggles a panel, hides the
 * instruction panels or starts the game. Starting the game fades a full-screen image to opaque and
 * then loads scene index 1. On start, the same image fades from its current alpha to transparent
 * and is then deactivated. Each fade step changes alpha by 0.05 every 0.05 real seconds, so a full
 * fade takes about one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuUI : MonoBehaviour
{
    [SerializeField]
    private Image fadeSquare;

    //assign in inspector

    [SerializeField]
    GameObject instructions;
    [SerializeField]
    GameObject instructionsTwo;
    [SerializeField]
    GameObject instructionsThree;
    [SerializeField]
    GameObject credits;

    AudioSource audioSource;
    [SerializeField]
    AudioClip click;

    void Start()
    {

        // The click sound needs an AudioSource on this same object.
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(FadeFromBlack());

    }

    public void QuitGame() {
        audioSource.PlayOneShot(click);   
        Application.Quit();
    }

    public void StartGame() {
        audioSource.PlayOneShot(click);   
        StartCoroutine(FadeToBlack());
    }


    public void ToggleInstructions() {
        audioSource.PlayOneShot(click);
        if (instructions.activeSelf) {

            instructions.SetActive(false);
        
        } else {

            instructions.SetActive(true);

        }

    }

    public void InstructionsTwo() {
        audioSource.PlayOneShot(click);
        if (instructionsTwo.activeSelf) {

            instructionsTwo.SetActive(false);

        } else {

            instructionsTwo.SetActive(true);

        }
    }

    public void InstructionsThree() {
        audioSource.PlayOneShot(click);
        if (instructionsThree.activeSelf) {

            instructionsThree.SetActive(false);

        } else {

            instructionsThree.SetActive(true);

        }
    }

    public void BackToMainMenu() {
        audioSource.PlayOneShot(click);
        // Only the three instruction panels are hidden; the credits panel keeps its state.
        instructions.SetActive(false);
        instructionsTwo.SetActive(false);
        instructionsThree.SetActive(false);

    }

    public void Credits() {
        audioSource.PlayOneShot(click);
        if (credits.activeSelf) { 

            credits.SetActive(false);

        } else {
            credits.SetActive(true);
        }
    }
    IEnumerator FadeToBlack() {
        fadeSquare.gameObject.SetActive(true);

        // newColor is copied once, and afterwards only its alpha changes.
        Color newColor = fadeSquare.color;
        while (fadeSquare.color.a < 1) {
            newColor.a += 0.05f;
            fadeSquare.color = newColor;
            // A realtime wait keeps the fade moving even when timeScale is zero.
            yield return new WaitForSecondsRealtime(0.05f);
        }
        // Loads only after alpha reaches 1, so the screen is fully black first.
        SceneManager.LoadScene(1);
    }

    IEnumerator FadeFromBlack() {
        Color newColor = fadeSquare.color;
        // Alpha can step below zero, which ends the loop and then hides the image.
        while (fadeSquare.color.a > 0) {
            newColor.a -= 0.05f;
            fadeSquare.color = newColor;
            yield return new WaitForSecondsRealtime(0.05f);
        }
        fadeSquare.gameObject.SetActive(false);
    }
}
