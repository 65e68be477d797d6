/*
 * Keeps a health slider over its parent Entity and an optional trailing stagger slider. The
 * stagger slider drains down toward current health, so recent damage shows as a shrinking gap.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    [SerializeField]
    Transform aboveEntityHead;

    [SerializeField]
    Slider healthBar;
    [SerializeField]
    Slider healthBarStagger;

    Entity entity;

    void Start()
    {
        entity = GetComponentInParent<Entity>();
        healthBar.maxValue = entity.MaxHealth;
        if (healthBarStagger){

            healthBarStagger.maxValue = entity.MaxHealth;
            healthBarStagger.value = entity.MaxHealth;
            
        }
    }

    void Update()
    {
        transform.position = aboveEntityHead.position;
        healthBar.value = entity.CurrentHealth;

        if (healthBarStagger && healthBarStagger.value > healthBar.value) {

            // Drains a quarter of max health per second until it reaches the health bar; with
            // MaxHealth 200, the drain is 50 per second.
            healthBarStagger.value -= healthBar.maxValue * 0.25f * Time.deltaTime;

         }
    }

    public void StaggerHealth(float amount) {

        healthBarStagger.value -= amount;

    }
}
