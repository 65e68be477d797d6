/*
 * Holds an inspector-assigned array of Transforms used as spawn positions.
 */
using UnityEngine;

public class ChestSpawnPoints : MonoBehaviour
{
    public Transform[] spawnPoints;
}
