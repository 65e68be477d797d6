/*
 * Destroys the parent object, and this child with it, when DestroyThisGameObject is invoked.
 */
using UnityEngine;

public class DestroyText : MonoBehaviour
{
    private void Start()
    {
    }
    private void Update()
    {
    }
    private void DestroyThisGameObject()
    {
        Destroy(transform.parent.gameObject);
    }
}
