/*
 * Holds the status effect prefabs behind a static instance; a second copy removes its own
 * component and keeps the first.
 */
using UnityEngine;

public class StatusEffectPrefabs : MonoBehaviour
{
    public static StatusEffectPrefabs instance { get; private set;}

    public GameObject burn;
    public GameObject slowed;
    public GameObject shocked;

    private void Awake() {
        if(instance != null && instance != this)
        {
            Destroy(this);
        }
        else{
            instance = this;
        }
    }
}
