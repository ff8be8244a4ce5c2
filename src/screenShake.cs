using UnityEngine;

/// <summary>
/// Shakes the camera by moving it to random local offsets, then puts it back.
/// </summary>
public class screenShake : MonoBehaviour
{
    public Transform camTransform;

    private Vector3 __originalPosition;
    private float __shakeTimeLeft;
    private float __shakeStrength;

    public void camShake(float duration, float strength)
    {
        // A shake that is still running keeps the position it started from.
        if (__shakeTimeLeft <= 0f)
            __originalPosition = camTransform.localPosition;
        __shakeTimeLeft = duration;
        __shakeStrength = strength;
    }

    void Update()
    {
        if (__shakeTimeLeft > 0f)
        {
            __shakeTimeLeft -= Time.deltaTime;
            if (__shakeTimeLeft > 0f)
            {
                Vector3 offset = new Vector3(
                    Random.Range(-__shakeStrength, __shakeStrength),
                    Random.Range(-__shakeStrength, __shakeStrength),
                    Random.Range(-__shakeStrength, __shakeStrength));
                camTransform.localPosition = __originalPosition + offset;
            }
            else
            {
                camTransform.localPosition = __originalPosition;
            }
        }
    }
}
