using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Per-wheel effects; the garage switches skid trails with allowSkid.
    /// </summary>
    public class WheelEffects : MonoBehaviour
    {
        public bool allowSkid = true;
    }
}
