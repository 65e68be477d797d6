/*
 * Each physics step, moves the camera to the player's x and y while keeping its own z, so its
 * depth never changes.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    private GameObject thePlayer;
    private void Start()
    {
        thePlayer = GameObject.FindGameObjectWithTag("Player");
    }
    private void FixedUpdate()
    {
        if(thePlayer != null)
        {
            transform.position = new Vector3(thePlayer.transform.position.x, thePlayer.transform.position.y, gameObject.transform.position.z);
        }
    }
}
