/*
 * An essence collector that enemies register with while they are inside its trigger. Harvest adds
 * essence and scales the inner ring toward the outer ring as a fill gauge. When the shared
 * requirement is met, it spawns one random item drop below itself and raises the requirement by
 * half for every harvester. It then spawns a chest at a random spawn point and plays the chest
 * animation. It fills only once.
 */
using UnityEngine;

public class SoulHarvester : MonoBehaviour
{
    /// <summary>
    /// Static, so every harvester shares one requirement and it carries over to later ones.
    /// </summary>
    public static float essenceRequired = 10;
    private float baseEssenceRequired = 6;
    public static float sizeScaler = 1;

    [SerializeField]
    private GameObject OuterRing;

    [SerializeField]
    private GameObject InnerRing;

    [SerializeField]
    private float essenceGathered;

    private DropHandler dropHandler;
    private Animator animator;

    private bool filled;

    // Start is called before the first frame update
    void Start()
    {
        // Scales by sizeScaler, but by no less than 1x and no more than 2x.
        transform.localScale = transform.localScale * Mathf.Clamp(sizeScaler, 1, 2);

        essenceGathered = 0;

        dropHandler = GameManager.instance.dropHandler;
        animator = GetComponent<Animator>();
    }


    public void Harvest(float essence) {

        if (!filled) {
            essenceGathered += essence;
            // Example: 5 of 10 essence sets the inner ring to half the outer ring's scale.
            float fillAmount = essenceGathered / essenceRequired;
            InnerRing.transform.localScale = OuterRing.transform.localScale * fillAmount;

            if (essenceGathered >= essenceRequired) {
                filled = true;

                var drop = Instantiate(dropHandler.dropObject, gameObject.transform.position + new Vector3(0, -1.5f, 0), Quaternion.identity);
                // The int overload excludes 101, so values run from 0 to 100; 81 of those 101
                // values (about 80%) give a regular drop.
                if (Random.Range(0, 101) <= 80) {

                    drop.GetComponent<ItemPickup>().AssignItem(dropHandler.regularDrops[Random.Range(0, dropHandler.regularDrops.Length)]);

                }else {

                    drop.GetComponent<ItemPickup>().AssignItem(dropHandler.bossDrops[Random.Range(0, dropHandler.bossDrops.Length)]);
                }

                // Raised after this harvester has already filled, so only later fills face the new
                // amount.
                IncreaseEssenceRequired();
                Instantiate(dropHandler.chest, GameManager.instance.chestSpawnPoints.spawnPoints[Random.Range(0, GameManager.instance.chestSpawnPoints.spawnPoints.Length)].position, Quaternion.identity);

                animator.enabled = true;
                animator.Play("chest");
            }
        }
    }

    private static void IncreaseEssenceRequired() {
        // Grows by half each time: 10 becomes 15, then 22.5.
        essenceRequired += essenceRequired * 0.5f;
        Debug.Log(essenceRequired);

    }

    private void EliminateTheChestFromExistence() {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Enemy>(out Enemy enemy)) {

            enemy.TogglePool(this);

        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Enemy>(out Enemy enemy)) {

            enemy.TogglePool(null);

        }
    }
}
