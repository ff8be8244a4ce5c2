/*
 * Holds one challenge's progress and persists it in PlayerPrefs under keys built from
 * challengeKey. ChallengeTimer calls init to load state, resetCallenge and setActive to start a
 * new round, and save when it is destroyed. Gameplay code adds progress with increase and then
 * calls calculatePercentage with a reward callback. That call recomputes completion, drives
 * animator triggers, sounds and the shared percentage bar, and runs the reward once when the
 * target is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class challengeImplementation : MonoBehaviour
{
    /// <summary>
    /// challengeKey prefixes five PlayerPrefs entries (_active, _completion, _completed, _reached,
    /// _rew), so two challenges sharing a key overwrite each other's progress.
    /// </summary>
    [System.Serializable]
    public class challengeState
    {
        /* make sure that this is unique for every challenge */
        public string challengeKey = "PleaseEnterUniqueNumberHere.";

        /// <summary>
        /// Filled by init from the same GameObject; when it is absent, increase and
        /// calculatePercentage do nothing.
        /// </summary>
        public ChallengeTimer challengeTimer { get; set; }

        /* is the challenge active in this timer round*/
        public bool active;

        /* displays percentage in range of 0...1*/
        public float completionStatus;

        /* determines if the task is completed*/
        public bool isCompleted;

        //algo:  completionStatus should increase accordingly the ratio of __numberReached and numberToReach
        public float __numberReached { get; set; }
        /// <summary>
        /// Target for __numberReached; completionStatus is their ratio, clamped at 1.
        /// </summary>
        public float numberToReach;

        /// <summary>
        /// Persisted, so a reward that was already paid is not paid again after a reload.
        /// </summary>
        public bool rewardExecuted;
        /* value that defines the dimension of the reward*/
        public int rewardValue;

        public challengeAnimator Anim;
        public challengeSounds Sounds;
        public Text challengeCanvasText;
        public ParticleSystem challengeCompleteParticleSystem;
    }

    [System.Serializable]
    public class challengeAnimator
    {
        public Animator challengesAnimator;
        public string updateTrigger = "update";
        public string finishedBool = "finished";
    }

    [System.Serializable]
    public class challengeSounds
    {
        public AudioClip challengeUpdateSound;
        public AudioClip challengeFinishedSound;
        public Transform soundPosition;
    }

    public delegate void reward();

    //-------------------------------- BEGIN OF CHALLENGEIMPLEMENTATION -------------------
    public challengeState _cState;
   
    /// <summary>
    /// Stored by calculatePercentage and invoked by challengeTargetReached.
    /// </summary>
    protected reward rewardCallback;

    public void resetCallenge()
    {
        _cState.active = false;
        _cState.isCompleted = false;
        _cState.completionStatus = 0;
        _cState.__numberReached = 0;
        _cState.rewardExecuted = false;
        // Saved immediately, so the cleared progress survives even if the game stops before the
        // next save.
        actualizeUI();
        save();
    }

    public void setActive()
    {
        // Not saved here; the active flag reaches PlayerPrefs only at the next save.
        _cState.active = true;
        if (_cState.challengeCanvasText != null)
            _cState.challengeCanvasText.enabled = true;

        if (_cState.Anim.challengesAnimator != null)
            _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.updateTrigger);

        actualizeUI();
    }

    public void init()
    {
        // A challenge only gets a timer if it sits on the same GameObject as ChallengeTimer.
        _cState.challengeTimer = this.gameObject.GetComponent<ChallengeTimer>();
        load();
        actualizeUI();
    }

    public void challengeTargetReached()
    {
        // The reward and finished sound run once per round; resetCallenge clears the flag.
        if (!_cState.rewardExecuted)
        {
            //execute reward/callback
            if (rewardCallback != null)
                rewardCallback();

            // soundPosition must be assigned whenever the finished sound is.
            if (_cState.Sounds.challengeFinishedSound != null)
                AudioSource.PlayClipAtPoint(_cState.Sounds.challengeFinishedSound, _cState.Sounds.soundPosition.position);
            _cState.rewardExecuted = true;
        }

        actualizeUI();
    }

    /// <summary>
    /// Booleans are stored as 1 or 0; load treats any nonzero value as true.
    /// </summary>
    public void save()
    {
        // save each state
       
        if (_cState.active)
            PlayerPrefs.SetInt(_cState.challengeKey + "_active", 1);
        else
            PlayerPrefs.SetInt(_cState.challengeKey + "_active", 0);

        PlayerPrefs.SetFloat(_cState.challengeKey + "_completion", _cState.completionStatus);

        if (_cState.isCompleted)
            PlayerPrefs.SetInt(_cState.challengeKey + "_completed", 1);
        else
            PlayerPrefs.SetInt(_cState.challengeKey + "_completed", 0);

        PlayerPrefs.SetFloat(_cState.challengeKey + "_reached", _cState.__numberReached);

        if (_cState.rewardExecuted)
            PlayerPrefs.SetInt(_cState.challengeKey + "_rew", 1);
        else
            PlayerPrefs.SetInt(_cState.challengeKey + "_rew", 0);

        actualizeUI();
    }

    public void load()
    {
        // load each state

        if (PlayerPrefs.GetInt(_cState.challengeKey + "_active") != 0)
            _cState.active = true;
        else
            _cState.active = false;

        // PlayerPrefs returns 0 for missing keys, so a challenge that was never saved loads as
        // inactive and empty.
        _cState.completionStatus = PlayerPrefs.GetFloat(_cState.challengeKey + "_completion");

        if (PlayerPrefs.GetInt(_cState.challengeKey + "_completed") != 0)
            _cState.isCompleted = true;
        else
            _cState.isCompleted = false;

        _cState.__numberReached = PlayerPrefs.GetFloat(_cState.challengeKey + "_reached");

        if (PlayerPrefs.GetInt(_cState.challengeKey + "_rew") != 0)
            _cState.rewardExecuted = true;
        else
            _cState.rewardExecuted = false;

        // Only an active, unfinished challenge replays the enable animation.
        if (_cState.active == true && _cState.completionStatus < 1)
        {
            if (_cState.Anim.challengesAnimator != null)
                _cState.Anim.challengesAnimator.SetTrigger("enable");
        }
    }

    //Call this method from outside 
    // e.g. after crash with Number=1
    // or after destroyBlock with Number=Coins -> maybe per script evaluated there
    public void increase(float value)
    {
        // Only accumulates; completionStatus and the UI stay unchanged until calculatePercentage
        // runs.
        if (_cState.active && !_cState.isCompleted && _cState.challengeTimer != null && _cState.challengeTimer.challengesEnabled)
        {
            _cState.__numberReached += value;
        }
    }

    private void actualizeUI()
    {
        if (_cState.active)
        {
            // Every active challenge writes to the same slider on its timer.
            _cState.challengeTimer.setPercentageBar(_cState.completionStatus);
            if (_cState.challengeCanvasText != null)
                _cState.challengeCanvasText.enabled = true;
        }
        else
        {
            if (_cState.challengeCanvasText != null)
                _cState.challengeCanvasText.enabled = false;
        }
    }

    public void calculatePercentage(reward _rewardCallback)
    {
        // A completed challenge fails this check, so once the target is reached, further calls
        // change nothing until resetCallenge.
        if (_cState.challengeTimer != null && _cState.challengeTimer.challengesEnabled && _cState.active && !_cState.isCompleted)
        {
            rewardCallback = _rewardCallback;
            // Example: 7 reached of 10 gives 0.7 and the update trigger. 12 of 10 gives 1.2,
            // clamped to 1.0, which fires the finished trigger and completes the challenge.
            _cState.completionStatus = _cState.__numberReached / _cState.numberToReach;

            if (_cState.completionStatus >= 1.0f)
            {
                _cState.completionStatus = 1.0f;
                if (!_cState.isCompleted)
                {
                    if (_cState.Anim.challengesAnimator != null)
                        _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.finishedBool);
                }
                _cState.isCompleted = true;
                if (!_cState.rewardExecuted)
                    challengeTargetReached();

                if (_cState.challengeCompleteParticleSystem != null)
                    _cState.challengeCompleteParticleSystem.Play();

            }
            else
            {
                if (_cState.Anim.challengesAnimator != null)
                    _cState.Anim.challengesAnimator.SetTrigger(_cState.Anim.updateTrigger);
            }

            // The update sound plays on every accepted call, finished or not, and needs
            // soundPosition set.
            if (_cState.Sounds.challengeUpdateSound != null)
                AudioSource.PlayClipAtPoint(_cState.Sounds.challengeUpdateSound, _cState.Sounds.soundPosition.position);

            _cState.challengeTimer.setPercentageBar(_cState.completionStatus);
            actualizeUI();
        }
    }
}
