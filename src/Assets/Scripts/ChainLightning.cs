/*
 * Runs one hop of a lightning chain. It damages the entity it is parented to, draws a line back to
 * the previous target, and, while bounces remain, spawns a copy on the first untagged Enemy within
 * 2.5 units. Every hop shares one tagged list, so no enemy is hit twice. Each hop cycles its line
 * texture and removes itself after 0.4 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChainLightning : MonoBehaviour
{
    private float radius = 2.5f;
    List<GameObject> alreadyTagged = new List<GameObject>();
    private LineRenderer lineRenderer;
    private int bounces;
    private Transform[] points;
    private float damage;
    private int texIndex = 1;
    [SerializeField] Texture[] texture;
    private float change = 0.15f;
    private float timer;
    private bool drawLines = false;
    private ParticleSystem ps;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        ps = GetComponent<ParticleSystem>();
        lineRenderer.material.SetTexture("_MainTex", texture[0]);
        StrikeAndChain();
    }

    void StrikeAndChain()
    {
        // points is only set through ChainData. Without it, the damage, particles and line are
        // skipped and only the chaining runs.
        if (points != null)
        {
            ps.Play();
            gameObject.GetComponentInParent<Entity>().TakeDamage(damage, Color.blue, false);
            // points holds the previous target, then this one. The line runs from this target back
            // to the previous one, and is hidden when the previous one is gone.
            lineRenderer.positionCount = 2;
            if(points[1] != null)
                lineRenderer.SetPosition(0, points[1].position);
            if(points[0] != null)
                lineRenderer.SetPosition(1, points[0].position);
            else
                lineRenderer.positionCount = 0;
        }
        // Each hop passes bounces - 1, so a chain given 3 bounces makes three more hops and stops
        // at zero.
        if (bounces > 0)
        {
            // The struck entity is tagged first so the search below cannot pick it again.
            alreadyTagged.Add(transform.parent.gameObject);
            LayerMask layermask = LayerMask.GetMask("Enemy");
            foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, radius, layermask))
            {
                if (!alreadyTagged.Contains(col.gameObject))
                {
                    alreadyTagged.Add(col.gameObject);
                    if (!col.gameObject)
                        break;
                    GameObject tempLight = Instantiate(StatusEffectPrefabs.instance.shocked, col.transform);
                    // ChainData must run straight after Instantiate, before the copy's Start reads
                    // these values.
                    tempLight.GetComponent<ChainLightning>().ChainData(alreadyTagged, bounces - 1, new Transform[] {gameObject.transform.parent, col.transform}, damage);
                    break;
                }
            }
        }
        Destroy(gameObject, 0.4f);
        drawLines = true;
    }

    void Update()
    {
        if(drawLines && lineRenderer.positionCount > 1)
        {
            if( points[1] != null)
                lineRenderer.SetPosition(0, points[1].position);
            if (points[0] != null)
                lineRenderer.SetPosition(1, points[0].position);
        }
        timer += Time.deltaTime;
        // Subtracting change keeps leftover time, so the texture steps every 0.15 seconds on
        // average. texIndex starts at 1 because Start already showed texture 0.
        if (timer >= change)
        {
            lineRenderer.material.SetTexture("_MainTex", texture[texIndex]);
            texIndex++;
            if (texIndex >= texture.Length)
                texIndex = 0;
            timer -= change;
        }
    }

    public void ChainData(List<GameObject> list, int bounces, Transform[] points, float damage)
    {
        alreadyTagged = list;
        this.bounces = bounces;
        this.points = points;
        this.damage = damage;
    }
}
