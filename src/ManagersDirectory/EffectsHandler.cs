/*
 * Holds inspector-assigned effect prefabs and a blood tint colour as shared references, with no
 * logic of its own.
 */
using UnityEngine;

public class EffectsHandler : MonoBehaviour
{
    public GameObject bloodParticles;
    public GameObject holyMine;
    public GameObject spirits;
    public GameObject overshield;
    public GameObject hitEffect;
    public Color otherworldlyBloodColor;
}
