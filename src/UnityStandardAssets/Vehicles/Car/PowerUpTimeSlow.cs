/*
 * Slows the game through Time.timeScale when this object hits or enters a "TimeSlow"-tagged
 * pickup, or when externalTimeslow is called, and also handles pausing. Update counts the slowdown
 * down in scaled time; on the frame it runs out, FixedUpdate takes over and eases timeScale back
 * to 1. Pausing sets timeScale to 0, so Update times the resume against real time. Both update
 * methods skip slowdown work while __isPaused is set, so a pause freezes the remaining slowdown.
 */
using UnityEngine;
using UnityEngine.UI;


namespace UnityStandardAssets.Vehicles.Car
{ 
  public class PowerUpTimeSlow : MonoBehaviour
  {
    public bool timeSlowIsStacking = false;
    public AudioClip soundOnTimeSlow;
    /// <summary>
    /// Slowdown length in scaled seconds, DurationOfTimeSlow * GameSpeedOnTimeSlow: 10 * 0.5 = 5
    /// scaled seconds, which pass in 10 real seconds at half speed.
    /// </summary>
    private float realDuration;
    public GameObject activateOnTimeSlow;
    public ParticleSystem timeSlowOverFx;
    private bool __timeSlowActive;
    private float __timeSlowTimeLeft;
    /// <summary>
    /// Set by externalTimeslow so that the end of that slowdown skips timeSlowOverFx; it is cleared
    /// when that slowdown ends.
    /// </summary>
    private bool __externalTriggered = false;
    private float realTimeLeft;
    //smoth increasing from slow to fast gameplay!
    private bool __lerpToFast;
    private float __timeScaleLerp;
    public float GameSpeedOnTimeSlow = 0.5f;
    public float DurationOfTimeSlow = 10f;
    public bool lerpEnable = true;
    public float lerpSpeed = 0.05f;
    public bool canTimeslow = true;
    public Image PauseButtonImage;
    public Sprite PauseSprite;
    public Sprite PlaySprite;
    public float timeBackFromPauseToGame = 3f;
    public bool speedPlayerUpOnTimeSlow = true;
    public Text timeLeftDisplay;
    public Transform TimeSlowCollectPrefab;
    public Canvas PauseTextCanvas;
    public Text PauseTimeLeft;
    private bool triggerBackFromPause = false;
    private float TimeUntilPauseDeactivation;
    public bool __isPaused;

    public ChallengeTimer cT;

    public PowerUpBoost PUB;


    /// <summary>
    /// Pauses at once without checking the current state; calling it while paused also cancels the
    /// resume countdown and clears its text.
    /// </summary>
    public void doPause()
    {
      triggerBackFromPause = false;
      PauseTextCanvas.enabled = true;
      __isPaused = true;
      PauseButtonImage.sprite = PlaySprite;
      Time.timeScale = 0f;
      if (PauseTimeLeft != null)
        PauseTimeLeft.text = string.Empty;
    }

    /// <summary>
    /// Pausing happens at once, but unpausing only schedules a resume timeBackFromPauseToGame real
    /// seconds ahead, which Update carries out. Toggling again during that countdown restarts it,
    /// because __isPaused stays true until the countdown ends.
    /// </summary>
    public void doPauseToggle()
    {
      if (__isPaused == false)
      {
        PauseTextCanvas.enabled = true;
        __isPaused = true;
        PauseButtonImage.sprite = PlaySprite;
        Time.timeScale = 0f;
        if (PauseTimeLeft != null)
          PauseTimeLeft.text = string.Empty;
      }
      else
      {
        triggerBackFromPause = true;
        TimeUntilPauseDeactivation = Time.realtimeSinceStartup + timeBackFromPauseToGame;
      }
    }

    public void instantUnpause()
    {
      triggerBackFromPause = true;
      // A deadline of now makes the next Update, whose real time is later, resume at once.
      TimeUntilPauseDeactivation = Time.realtimeSinceStartup;
    }

    void Start()
    {
      if (timeLeftDisplay != null)
        timeLeftDisplay.text = string.Empty;
    }

    void Update()
    {
      if (triggerBackFromPause)
      {
        // Real time is used because scaled time stands still at timeScale 0.
        float now = Time.realtimeSinceStartup;
        float secondsLeft = TimeUntilPauseDeactivation - now;
        if (now > TimeUntilPauseDeactivation)
        {
          Time.timeScale = 1f;
          triggerBackFromPause = false;
          PauseTextCanvas.enabled = false;
          __isPaused = false;
          PauseButtonImage.sprite = PauseSprite;
        }

        if (PauseTimeLeft != null)
        {
          // Truncating and adding one rounds a positive remainder up, so 2.3 seconds left shows 3.
          int secondsShown = (int) secondsLeft + 1;
          PauseTimeLeft.text = secondsShown.ToString();
        }
      }
      if (__isPaused)
        return;
      // timeScale is set again every frame during the slowdown, so other changes to it are
      // overridden until the slowdown ends.
      if (__timeSlowTimeLeft > 0f)
      {
        __timeSlowTimeLeft -= Time.deltaTime;
        __timeSlowActive = true;
        Time.timeScale = GameSpeedOnTimeSlow;
        if (timeLeftDisplay != null)
        {
          // Scaled seconds left divided by the speed gives real seconds: 2.5 / 0.5 = 5. The ".##"
          // format drops the leading zero, so 0.5 shows as ".5".
          realTimeLeft = __timeSlowTimeLeft / GameSpeedOnTimeSlow;
          timeLeftDisplay.text = realTimeLeft.ToString(".##");
        }

      }
      else
      {
        // __timeSlowActive makes the wind-down below run only on the first frame after the
        // countdown reaches zero.
        if (!__timeSlowActive)
          return;
        if (!__externalTriggered)
        {
          if (timeSlowOverFx != null)
            timeSlowOverFx.Play();
        }
        else
          __externalTriggered = false;
        __lerpToFast = true;
        __timeScaleLerp = GameSpeedOnTimeSlow;
        __timeSlowActive = false;
        if (timeLeftDisplay != null)
          timeLeftDisplay.text = string.Empty;

        if (activateOnTimeSlow != null)
          activateOnTimeSlow.SetActive(false);

      }
    }

    void FixedUpdate()
    {
      if (__isPaused)
        return;
      if (__lerpToFast)
      {
        if (lerpEnable)
        {
          // Each fixed step closes lerpSpeed of the remaining gap to 1: from 0.5 with a lerpSpeed
          // of 0.05, the next value is 0.525.
          __timeScaleLerp = Mathf.Lerp(__timeScaleLerp, 1f, lerpSpeed);
          Time.timeScale = __timeScaleLerp;
        }
        else
          __timeScaleLerp = 1f;
      }
      // Easing stops once the value passes 0.95 and timeScale snaps to exactly 1. With lerpEnable
      // off the value is already 1, so this happens on the first step.
      if (__timeScaleLerp <= 0.95f || !__lerpToFast)
        return;
      __timeScaleLerp = 1f;
      __lerpToFast = false;
      Time.timeScale = 1f;
    }

    void OnCollisionEnter(Collision collision)
    {
      if (canTimeslow == false)
        return;
      if (collision.gameObject.tag == "TimeSlow")
      {
        realDuration = DurationOfTimeSlow * GameSpeedOnTimeSlow;
        // Without stacking, a new pickup restarts the timer. With stacking it adds, so two quick
        // pickups give 10 scaled seconds with the defaults.
        if (!timeSlowIsStacking)
        {
          __timeSlowTimeLeft = realDuration;
        }
        else
        {
          __timeSlowTimeLeft += realDuration;
        }
        __timeSlowActive = true;
        // Cancelling any easing in progress keeps FixedUpdate from raising timeScale during the
        // new slowdown.
        __lerpToFast = false;
        Time.timeScale = GameSpeedOnTimeSlow;
        if (soundOnTimeSlow != null)
          AudioSource.PlayClipAtPoint(soundOnTimeSlow, transform.position);
        if (activateOnTimeSlow != null)
          activateOnTimeSlow.SetActive(true);
        if (TimeSlowCollectPrefab != null)
        {
          Instantiate(TimeSlowCollectPrefab, collision.gameObject.transform.position, Quaternion.identity);
        }
        // This collision path also boosts the player.
        if (speedPlayerUpOnTimeSlow && PUB != null)
          PUB.speedUpOnly(DurationOfTimeSlow);
        Destroy(collision.gameObject);
        if(cT != null)
          cT.gameObject.SendMessage("timeslowed");
      }
    }

    void OnTriggerEnter(Collider collider)
    {
      if (canTimeslow == false)
        return;
      // Runs the same steps as OnCollisionEnter for trigger colliders, but without the
      // PowerUpBoost speed-up.
      if (collider.gameObject.tag == "TimeSlow")
      {
        realDuration = DurationOfTimeSlow * GameSpeedOnTimeSlow;
        if (!timeSlowIsStacking)
        {
          __timeSlowTimeLeft = realDuration;
        }
        else
        {
          __timeSlowTimeLeft += realDuration;
        }
        __timeSlowActive = true;
        __lerpToFast = false;
        Time.timeScale = GameSpeedOnTimeSlow;
        if (soundOnTimeSlow != null)
          AudioSource.PlayClipAtPoint(soundOnTimeSlow, transform.position);
        if (activateOnTimeSlow != null)
          activateOnTimeSlow.SetActive(true);
        if (TimeSlowCollectPrefab != null)
        {
          Instantiate(TimeSlowCollectPrefab, collider.gameObject.transform.position, Quaternion.identity);
        }
        Destroy(collider.gameObject);
        if(cT != null)
          cT.gameObject.SendMessage("timeslowed");
      }
    }


    /// <summary>
    /// Starts a slowdown without a sound, an activated object or a pickup effect; the flag makes
    /// its end skip timeSlowOverFx.
    /// </summary>
    public void externalTimeslow()
    {
      __externalTriggered = true;
      realDuration = DurationOfTimeSlow * GameSpeedOnTimeSlow;
      if (!timeSlowIsStacking)
      {
        __timeSlowTimeLeft = realDuration;
      }
      else
      {
        __timeSlowTimeLeft += realDuration;
      }
      __timeSlowActive = true;
      __lerpToFast = false;
      Time.timeScale = GameSpeedOnTimeSlow;
      if(cT != null)
        cT.gameObject.SendMessage("timeslowed");
    }
  }
}
