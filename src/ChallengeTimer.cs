/*
 * Runs the daily challenge rotation. On Start it records the current time, gathers every
 * challengeImplementation in the scene and lets each one load its saved state. It then compares
 * today's short date string with the one stored under challengeKey. On a new day every challenge
 * is reset and one is picked at random to become active. Challenges report progress through
 * setPercentageBar, and their state is saved again when this object is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeTimer : MonoBehaviour
{
    public System.DateTime timer;

    private bool isInitialized;

    public bool reset;

    public Slider challengePercentage_Slider;
    public Image sliderImage;
    public Color sliderColorNormal;
    public Color sliderColorFinished;

    //To be loaded from outside
    public challengeImplementation[] __challenges;

    //Key to get the date of the last challenge assignment
    private string challengeKey = "last_ch";

    //might be used to disable challenges completly
    public bool challengesEnabled = true;

    void Initialize()
    {
        timer = System.DateTime.Now;
        isInitialized = true;
    }

    public void setPercentageBar(float percentage)
    {
        if (challengePercentage_Slider != null)
        {
            //Slider ranges between 0 and 1
            challengePercentage_Slider.value = percentage;

            if (sliderImage != null)
            {
                // Completion is clamped to exactly 1.0 in calculatePercentage, so only a finished
                // challenge gets the finished colour; any lower value restores the normal one.
                if (Mathf.Approximately(percentage, 1.0f))
                {
                    sliderImage.color = sliderColorFinished;
                }
                else
                {
                    sliderImage.color = sliderColorNormal;
                }
            }
        }
    }

    void Start()
    {
        //Set timer
        Initialize();
        // The array must be filled before init loops over it, and init must load before
        // checkForNewChallenge: setActive does not save, so loading afterwards would replace the
        // newly chosen active flag with the stored one.
        checkAvailableChallenges();
        initializeChallenges();
        checkForNewChallenge();
        challengesEnabled = true;
    }

    public void OnChallangeWasFinished()
    {
    }

    //get all challenges in scene
    void checkAvailableChallenges()
    {
        __challenges = FindObjectsOfType<challengeImplementation>();   
    }

    public void setChallengesEnabled(bool _enabled)
    {
        challengesEnabled=_enabled;
    }

    void setChallengeKeys()
    {
        //set unique keys for challenges
        for (int i = 0; i < __challenges.Length; i++)
        {
            // Produces ch0, ch1, ... in array order, giving each challenge a distinct PlayerPrefs
            // prefix.
            __challenges[i]._cState.challengeKey = "ch"+i;
        }
    }

    void Update()
    {
        // Inspector toggle that forces one new random challenge and then clears itself.
        if (reset)
        {
            setRandomChallangeActive();

            reset = false;
        }
    }

    void UpdateUI()
    {
    }

    void checkForNewChallenge()
    {
        
        string lastDateTime = PlayerPrefs.GetString(challengeKey);
        if (lastDateTime == timer.ToShortDateString())
        {
        } else
        {
            setRandomChallangeActive();
        }
        // Today's date is written on every start, whether or not a new challenge was chosen.
        PlayerPrefs.SetString(challengeKey, System.DateTime.Now.ToShortDateString());
    }

    public void setRandomChallangeActive()
    {
        int challengesCount = __challenges.Length;

        // The int overload excludes the upper bound, so with 3 challenges the index is 0, 1 or 2.
        int randomChallengeNumber = UnityEngine.Random.Range(0, challengesCount);

        //Daily Challenge Reset all challenges
        foreach (challengeImplementation item in __challenges)
        {
            // Each reset clears and saves its state before the single chosen challenge is marked
            // active.
            item.resetCallenge();
        }

        //Set one challenge random active
        __challenges[randomChallengeNumber].setActive();
    }

    void displayDay()
    {
        Debug.Log(timer.ToLongDateString() + " " + timer.ToLongTimeString());
    }

    void OnDestroy()
    {
        tellChallengesToSaveTheirState();
    }

    void tellChallengesToLoadTheirState()
    {
        foreach (challengeImplementation item in __challenges)
        {
            item.load();
        }
    }

    void tellChallengesToSaveTheirState()
    {
        foreach (challengeImplementation item in __challenges)
        {
            item.save();
        }
    }

    void initializeChallenges()
    {
        foreach (challengeImplementation item in __challenges)
        {
            item.init();
        }
    }
}
