/*
 * Waits two seconds, then moves this object along a quadratic Bezier curve through points 0, 1 and
 * 2 over about one second, so points needs at least three entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestBezier : MonoBehaviour
{
    public Transform [] points;
    void Start()
    {
        StartCoroutine(FollowCurve());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void DoBezier()
    {
        
    }

    private IEnumerator FollowCurve()
    {
        yield return new WaitForSeconds(2f);
        float t = 0;
        while(t < 1f)
        {
            // At t = 0.5 the weights are 0.25, 0.5 and 0.25, which puts the object between the
            // midpoint of the outer points and point 1.
            gameObject.transform.position = (Mathf.Pow(1f-t, 2f) * points[0].position) + (2f*(1-t)*t*points[1].position) + (Mathf.Pow(t, 2f) * points[2].position);
            yield return new WaitForEndOfFrame();
            t += 1*Time.deltaTime;
        }
    }
}
