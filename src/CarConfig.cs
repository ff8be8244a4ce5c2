using UnityEngine;


/// <summary>
/// CarConfig attaches to the sky cars prefabs.
/// </summary>

public class CarConfig : MonoBehaviour {
    /// <summary>
    /// Read into the garage by carBodyManager each time it scans the pools.
    /// </summary>
    public float maxSpeed = 100f;
    public float maxBoostSpeed = 200f;
    public float pointsDivider = 10f;
    public bool hasSkidTrail = true;
}
