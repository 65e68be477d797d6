/*
 * Runs the enemy wave loop and tracks the highest wave reached. CreateEnemy spawns one enemy on a
 * ring around the player and schedules SpawnEnemies, which waits and calls CreateEnemy again,
 * forming a chain that keeps running while kills remain in the wave. Each EnemyKilled call lowers
 * the remaining count; at zero it stops the chain, and StartNewWave drops a collectible, advances
 * the wave, adds a boss every fifth wave, adjusts spawn settings and restarts the chain. The best
 * wave is loaded from a JSON file in persistentDataPath at Start and written back by WriteData on
 * death or gameReset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.IO;

public class EnemyManager : MonoBehaviour
{
    //Save resources
    private string saveDataString;
    private SaveData saveData;
    
    //Creating enemies
    [SerializeField] private List<GameObject> enemies;
    [SerializeField] private int[] enemySpawnWeight;
    [SerializeField] private int[] enemySpawnWeight2ElectricBoogaloo;
    private int enemySpawnIndexLimit = 2;
    [SerializeField] private int enemySpawnValueMax = 60;
    [SerializeField] private List<GameObject> bosses;
    private int maxEnemies;
    private int currentEnemies;

    //wave stuff
    private int wave;
    [SerializeField] private int enemiesPerWave;
    [SerializeField] private int maxEnemiesPerWave;
    private int enemiesInWave;
    [SerializeField] private float distanceFromPlayer;

    private GameObject thePlayer;
    private LayerMask layermask;
    

    //For Chests related
    [SerializeField] private TextMeshProUGUI waveText;
    [SerializeField] private TextMeshProUGUI highestWaveText;
    [SerializeField] private Collectibles[] ListOfCollectibles;
    [SerializeField] private GameObject itemPickup;
    public delegate void UpdateChests(int wave);
    public static event UpdateChests updateChests;
    [SerializeField] private GameObject lastEnemiesIndicator;

    //For camera reasons
    private Camera cam;

    //Setting up Instance
    public static EnemyManager instance { get; private set; }

    public struct SaveData
    {
        public int highestWave;
    }

    private void Awake()
    {
        //Instance-related
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        thePlayer = GameObject.FindGameObjectWithTag("Player");
        wave = 1;
        layermask = LayerMask.GetMask("Obstacle");
        maxEnemies = 20;
        enemiesInWave = enemiesPerWave;
        CreateEnemy();
        
        waveText.text = "wave: " + wave;

        saveData = new SaveData();
        if(File.Exists(Application.persistentDataPath + "/HighestWave.json"))
        {
            string readData = File.ReadAllText(Application.persistentDataPath + "/HighestWave.json");
            saveData = JsonUtility.FromJson<SaveData>(readData);
        } else saveData.highestWave = 1;
        highestWaveText.text = "Highest wave: " + saveData.highestWave;
        cam = Camera.main;
    }

    private void CreateEnemy()
    {
        // enemiesInWave counts kills still needed, so live enemies never exceed the remaining
        // kills or maxEnemies; when this check fails no enemy spawns, but the chain below still
        // reschedules.
        if (thePlayer != null && currentEnemies < maxEnemies && currentEnemies < enemiesInWave)
        {
            bool isSafe = false;
            Vector3 enemySpawnPoint;
            do
            {
                // A point distanceFromPlayer away at a random whole-degree angle, retried until no
                // Obstacle collider lies within radius 2.
                enemySpawnPoint = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, 0) + Quaternion.Euler(0, 0, Random.Range(0, 360)) * Vector3.up * distanceFromPlayer;
                if (Physics2D.OverlapCircle(enemySpawnPoint, 2, layermask) != null)
                {
                    isSafe = false;
                }
                else isSafe = true;
            } while (!isSafe);


            // enemySpawnWeight holds ascending cumulative thresholds; the first one at or above
            // the roll picks the type, e.g. thresholds 30, 50, 60 and roll 42 give index 1, and a
            // roll above all of them keeps index 0.
            int spawnRoll = Random.Range(0, enemySpawnValueMax);
            int enemyType = 0;
            for(int i = 0; i < enemySpawnWeight.Length; i++)
            {
                if(enemySpawnWeight[i] >= spawnRoll)
                {
                    enemyType = i;
                    break;
                }
            } 
            Instantiate(enemies[enemyType], enemySpawnPoint, Quaternion.identity);
            currentEnemies++;
        }
        // Started by name; EnemyKilled's StopAllCoroutines ends the chain when a wave finishes.
        StartCoroutine("SpawnEnemies");
    }

    public void EnemyKilled()
    {
        enemiesInWave--;
        currentEnemies--;
        // After wave 5, an indicator is shown once five or fewer kills remain.
        if(enemiesInWave <= 5 && !lastEnemiesIndicator.activeSelf && wave > 5)
        {
            lastEnemiesIndicator.SetActive(true);
        }
        if (enemiesInWave <= 0)
        {
            StopAllCoroutines();
            StartCoroutine("StartNewWave");
        }
    }


    private IEnumerator SpawnEnemies()
    {
        if (enemiesInWave > 0)
        {
            // The delay shrinks with the wave: 1.85 seconds at wave 1, 1.4 at wave 4, and 0.1 from
            // wave 13 on.
            yield return new WaitForSeconds(2 - Mathf.Clamp(0.15f * wave, 0, 1.9f));
            CreateEnemy();
        } else yield return null;
    }

    private IEnumerator StartNewWave()
    {
        // Uses the wave just finished, clamped to at least 6 and at most maxEnemiesPerWave; e.g.
        // enemiesPerWave 4 at wave 3 gives 12 if the cap allows it.
        enemiesInWave = Mathf.Clamp(wave * enemiesPerWave, 6, maxEnemiesPerWave);
        lastEnemiesIndicator.SetActive(false);
        GameObject collectible = Instantiate(itemPickup, thePlayer.transform.position + new Vector3(0f, -1.5f), Quaternion.identity);
        collectible.GetComponent<ItemPickup>().AssignItem(ListOfCollectibles[Random.Range(0, ListOfCollectibles.Length)]);
        // The spawn chain is stopped during this 4-second break, so no enemies appear.
        yield return new WaitForSeconds(4);

        wave++;
        updateChests?.Invoke(wave);

        if (wave % 5 == 0)
        {
            bool isSafe = false;
            Vector3 enemySpawnPoint;
            do
            {
                enemySpawnPoint = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, 0) + Quaternion.Euler(0, 0, Random.Range(0, 360)) * Vector3.up * distanceFromPlayer;
                if (Physics2D.OverlapCircle(enemySpawnPoint, 2, layermask) != null)
                {
                    isSafe = false;
                }
                else isSafe = true;
            } while (!isSafe);
            int randomBoss = Random.Range(0, bosses.Count);
            Instantiate(bosses[randomBoss], enemySpawnPoint, Quaternion.identity).GetComponent<Enemy>().SetLevel(wave);
            // Raises the cap used by later waves' counts.
            maxEnemiesPerWave += 6;
            StartCoroutine(LerpCamera());
            SoulHarvester.sizeScaler += 0.2f;
        }


        // Each change applies when the wave reaches exactly that number and then persists.
        switch (wave)
        {
            case 6:
                enemySpawnValueMax = 80;
                break;
            case 16:
                enemySpawnValueMax = 101;
                break;
            case 21:
                maxEnemies = 30;
                break;
            case 26:
                enemySpawnWeight = enemySpawnWeight2ElectricBoogaloo;
                break;
        }

        waveText.text = "wave: " + wave;
        // Only the displayed record updates here; saveData changes in WriteData.
        if (wave > saveData.highestWave)
        {
            highestWaveText.text = "Highest wave: " + wave;
        }
        CreateEnemy();
    }

    public void WriteData()
    {
        // The file is written only when the current wave beats the stored record.
        if(saveData.highestWave < wave)
        {
            saveData.highestWave = wave;
            saveDataString = JsonUtility.ToJson(saveData);
            File.WriteAllText(Application.persistentDataPath + "/HighestWave.json", saveDataString);
        }
    }

    void OnEnable()
    {
        GameManager.gameReset += WriteData;
    }
    void OnDisable()
    {
        GameManager.gameReset -= WriteData;
    }
    
    public int Wave
    {
        get
        {
            return wave;
        }
    }

    IEnumerator LerpCamera()
    {
        float newZoom = cam.orthographicSize + 0.625f;
        // Zoom grows by 0.625 in 0.05 steps every 0.05 seconds and is skipped once the size
        // reaches 7.5; from 5 it ends at 5.625.
        if (cam.orthographicSize < 7.5)
        {
            while (cam.orthographicSize < newZoom)
            {
                cam.orthographicSize += 0.05f;
                cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, 5 ,newZoom);
                yield return new WaitForSeconds(0.05f);
            }
        }

    }
}
