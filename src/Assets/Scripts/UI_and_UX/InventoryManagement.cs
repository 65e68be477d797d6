using UnityEngine;
using TMPro;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

public class InventoryManagement : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
