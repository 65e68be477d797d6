/*
 * Scene-wide singleton that holds references to UI panels and gameplay handlers and controls
 * pausing, death and scene transitions. Opening the inventory or pause menu freezes time with
 * timeScale 0 and sets activeUIOpen, so only one such panel can be opened until it is closed.
 * Restart, menu and quit all run a fade to black first, and the menu and restart paths raise
 * gameReset before loading the next scene so listeners can save state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public DescriptionUI inventoryUI;
    public PickUpNotifier notifier;
    public AppendInventory appendInventory;
    public DropHandler dropHandler;
    public EffectsHandler effectsHandler;
    public ChestSpawnPoints chestSpawnPoints;

    public static GameManager instance;

    public GameObject deathScreen;
    public GameObject pauseMenu;
    public Image fadeSquare;

    public bool activeUIOpen;

    public AudioSource audioSource;
    public AudioClip[] audioClips;

    public delegate void GameReset();
    public static event GameReset gameReset;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            // Destroy(this) removes only this duplicate component, not its GameObject.
            Destroy(this);
        }
        else
        {
            instance = this;
        }

        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start()
    {
        effectsHandler = GetComponent<EffectsHandler>();
        audioSource = GetComponent<AudioSource>();
        // timeScale is global and survives scene loads, so it is reset here in case the previous
        // scene was left paused.
        Time.timeScale = 1;
        StartCoroutine(FadeFromBlack());
    }

    public void OpenInventory()
    {
        // Opening is refused while another panel is open; closing has no such check and always
        // resumes time.
        if (!activeUIOpen)
        {
            inventoryUI.gameObject.SetActive(true);
            Time.timeScale = 0;
            activeUIOpen = true;
        }
        
    }

    public void CloseInventory()
    {
        inventoryUI.gameObject.SetActive(false);
        Time.timeScale = 1;
        activeUIOpen = false;
    }

    public void OpenPauseMenu()
    {
        if (!activeUIOpen)
        {
            pauseMenu.SetActive(true);
            Time.timeScale = 0;
            activeUIOpen = true;
        }
    }

    public void ClosePauseMenu()
    {
        pauseMenu.SetActive(false);
        Time.timeScale = 1;
        activeUIOpen = false;
    }

    public void PlayerDied()
    {
        // These static values persist across scene loads, so they are restored to their starting
        // values on death.
        SoulHarvester.essenceRequired = 10;
        SoulHarvester.sizeScaler = 1f;
        deathScreen.SetActive(true);
        EnemyManager.instance.WriteData();
    }

    public void RestartGame()
    {
        StartCoroutine(FadeToBlack(2));
    }

    public void ReturnToMenu()
    {
        StartCoroutine(FadeToBlack(1));
    }
    
    public void LeaveTheGame()
    {
        StartCoroutine(FadeToBlack(0));
    }


    //op is for which button is called
    //0 = quit
    //1 = to menu
    //2 = restart
    private IEnumerator FadeToBlack(int op)
    {
        fadeSquare.gameObject.SetActive(true);
        Color newColor = fadeSquare.color;
        while (fadeSquare.color.a < 1f)
        {
            newColor.a += 0.05f;
            fadeSquare.color = newColor;
            // Realtime waits keep the fade running while timeScale is 0, such as from the pause
            // menu; 0.05 alpha every 0.05 seconds takes about one second from fully transparent.
            yield return new WaitForSecondsRealtime(0.05f);
        }

        switch (op)
        {
            case 0:
                Application.Quit();
                break;
            case 1:
                gameReset?.Invoke();
                SceneManager.LoadScene(0);
                break;
            case 2:
                gameReset?.Invoke();
                deathScreen.gameObject.SetActive(false);
                SceneManager.LoadScene(1);
                break;
        }
    }
    private IEnumerator FadeFromBlack()
    {
        Color newColor = fadeSquare.color;
        while (fadeSquare.color.a > 0f)
        {
            newColor.a -= 0.05f;
            fadeSquare.color = newColor;
            yield return new WaitForSecondsRealtime(0.05f);
        }
        fadeSquare.gameObject.SetActive(false);
    }
}
