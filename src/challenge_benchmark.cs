/*
 * Raises __numberReached by one per benchmarked() call, only while the challenge is active and not
 * completed, then hands calculatePercentage a coin reward.
 */
using UnityEngine;

public class challenge_benchmark : challengeImplementation
{
    public CoinCounter cc;

    public void benchmarked()
    {
        if (_cState.active && !_cState.isCompleted)
        {
            _cState.__numberReached++;

            calculatePercentage(reward);
        }
    }

    private void reward()
    {
        Debug.Log("benchmark reward");
        cc.increaseCoins(_cState.rewardValue);
        cc.actualizeLerping();
    }
}
