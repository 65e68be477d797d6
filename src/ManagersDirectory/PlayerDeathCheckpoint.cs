/*
 * Keeps a serialized death GUI reference and caches the Player-tagged object in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerDeathCheckpoint : MonoBehaviour
{
    [SerializeField]
    private GameObject deathGUI;
    private GameObject player;
    void Start()
    {
        // Gives null if no object carries the Player tag when Start runs.
        player = GameObject.FindGameObjectWithTag("Player");
    }
    private void ChangeScene() {

    }

}
