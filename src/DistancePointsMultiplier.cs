/*
 * Reads the distance reported by this object's honkToPlayer and activates the TransformXtoText
 * multiplier once, the first time that distance reaches the threshold.
 */
using UnityEngine;

public class DistancePointsMultiplier : MonoBehaviour {

    public bool hasExecuted;
    public float distanceForExecution = 4.5f;
    public float actualDistance;
    private honkToPlayer htp;
    private TransformXtoText txtt;

    void Start()
    {
        htp = this.GetComponent<honkToPlayer>();
        txtt = GameObject.FindGameObjectWithTag("scripts").GetComponent<TransformXtoText>();
    }

    void Update()
    {
        actualDistance = htp.actual_distance;
        // The check is inclusive, so with the default 4.5 a distance of exactly 4.5 fires;
        // hasExecuted then blocks every later frame.
        if (!hasExecuted && actualDistance <= distanceForExecution)
        {
            txtt.activateMultiplier();
            hasExecuted = true;
        }

    }
}
