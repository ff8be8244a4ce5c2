/*
 * Tracks the highest multiplier reached and hands calculatePercentage a reward that adds
 * rewardValue coins to cc. Updates happen only while the challenge is active, not completed and
 * challenges are enabled.
 */
using UnityEngine;

public class Challenge_multiplier : challengeImplementation
{
    public CoinCounter cc;
    
    float maxMultiplier=0.0f;

    public void setCallengeMultiplier(float multiplier)
    {
        if (_cState.active && !_cState.isCompleted && _cState.challengeTimer.challengesEnabled)
        {
            // Keeps the largest of the stored __numberReached, maxMultiplier and the new value, so
            // progress never drops; e.g. a stored 3 and an input of 2 keep 3.
            if (_cState.__numberReached > maxMultiplier) // the progress restored from PlayerPrefs
                maxMultiplier = _cState.__numberReached;
            if (multiplier > maxMultiplier)
            {
                maxMultiplier = multiplier;
            }

            _cState.__numberReached = maxMultiplier;

            calculatePercentage(reward);
        }
    }

    private void reward()
    {
        cc.increaseCoins(_cState.rewardValue);
        cc.actualizeLerping();
    }

    
}
