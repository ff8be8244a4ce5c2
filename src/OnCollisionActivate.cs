using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Ends the run when the player hits an Obstacle while vulnerable: the game-over canvas is shown
/// and driving stops.
/// </summary>
public class OnCollisionActivate : MonoBehaviour
{
    public Canvas gameOverCanvas;
    public bool invulnerable;

    private carGameController cGC;
    private float __invulnerableTimeLeft;

    void Start()
    {
        cGC = GetComponent<carGameController>();
    }

    /// <summary>
    /// Invulnerable at once for the given scaled seconds; a running period is only extended, never
    /// shortened.
    /// </summary>
    public void setLimitedInvulnerability(float seconds)
    {
        invulnerable = true;
        if (seconds > __invulnerableTimeLeft)
            __invulnerableTimeLeft = seconds;
    }

    void Update()
    {
        if (__invulnerableTimeLeft > 0f)
        {
            __invulnerableTimeLeft -= Time.deltaTime;
            if (__invulnerableTimeLeft <= 0f)
                invulnerable = false;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // A limited invulnerability holds for its whole time, even where the start's own ends first.
        if (!invulnerable && __invulnerableTimeLeft <= 0f && collision.gameObject.tag == "Obstacle")
        {
            gameOverCanvas.enabled = true;
            cGC.driveEnable = false;
        }
    }
}
