/*
 * A button that plays an animator trigger, shakes the camera, grants the player timed
 * invulnerability, and optionally starts a delayed bomb and a time slowdown when it fires. A click
 * fires it at most once until it is reset. A collider tagged EventTrigger fires it automatically,
 * then resets it and deactivates the object. Start looks up its collaborators through the scripts
 * and Player tags.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class eventButton : MonoBehaviour {

    public Animator anim;
    public string animatorTrigger = "action";
    /// <summary>
    /// Set to true by execute, and cleared only by the trigger path.
    /// </summary>
    private bool wasSet = false;
    public bool isClickable = true;
    public float screenShakeDuration = 1f;
    public float screenShakeStrength = 1f;
    private screenShake ss;
    public float invulnerabilityTime = 3f;

    private OnCollisionActivate oca;
    public ActionBomb _actionBombScript;
    public ChallengeTimer cT;
    private PowerUpTimeSlow PUTS;

    public float _delayToBomb = 1f;

    public bool enableTimeslow = true;

    void Start()
    {
        // execute calls oca and PUTS directly, so the object tagged Player must carry both
        // OnCollisionActivate and PowerUpTimeSlow.
        ss = GameObject.FindGameObjectWithTag("scripts").GetComponent<screenShake>();
        oca = GameObject.FindGameObjectWithTag("Player").GetComponent<OnCollisionActivate>();
        PUTS = GameObject.FindGameObjectWithTag("Player").GetComponent<PowerUpTimeSlow>();
    }

    /// <summary>
    /// Clicks are ignored after one execute until the trigger resets wasSet, or while isClickable
    /// is false. A tap that sets the button off counts as a button press for the challenges.
    /// </summary>
    void OnBoxClick()
    {
        if (!wasSet && isClickable)
        {
            execute();
            if (cT != null)
                cT.gameObject.SendMessage("buttonClick");
        }
    }

    void execute()
    {
        if (anim != null)
        {
            anim.SetTrigger(animatorTrigger);
       }
        if (ss != null)
        {
            ss.camShake(screenShakeDuration, screenShakeStrength);
        }
        oca.setLimitedInvulnerability(invulnerabilityTime);

        if (_actionBombScript != null)
        {
            _actionBombScript.startDelayedBomb(_delayToBomb);
        }

        if (enableTimeslow)
        {
            PUTS.externalTimeslow();
        }

        wasSet = true;
    }

    void OnTriggerEnter(Collider collider)
    {

        if (collider.gameObject.tag == "EventTrigger")
        {
            // This path ignores wasSet and isClickable, so it fires even after a click, and unlike
            // a click it does not notify the challenge timer.
            execute();
            //reset
            wasSet = false;
            this.gameObject.SetActive(false);
        }
    }

}
