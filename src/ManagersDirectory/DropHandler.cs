/*
 * Holds inspector-assigned drop tables and the pickup and chest prefabs that SoulHarvester reads
 * when it spawns rewards.
 */
using UnityEngine;

public class DropHandler : MonoBehaviour
{
    public Collectibles[] bossDrops;
    public Collectibles[] regularDrops;
    public GameObject dropObject;
    public GameObject chest;

    void Start()
    {
        
    }
}
