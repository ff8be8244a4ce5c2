/*
 * Counts one step each time bomb, boost and time slow have all been picked up, in any order, since
 * the last count, then hands calculatePercentage a coin reward.
 */
using UnityEngine;

public class challenge_Powerups : challengeImplementation
{
    public CoinCounter cc;

    public bool got_bomb;
    public bool got_boost;
    public bool got_timeslow;
    public void bombed()
    {
        got_bomb = true;
        testReward();
    }

    public void boosted()
    {
        got_boost = true;
        testReward();
    }

    public void timeslowed()
    {
        got_timeslow = true;
        testReward();
    }

    /// <summary>
    /// Flags are cleared only when a set is counted; e.g. bomb, boost, bomb, timeslow counts once.
    /// While the challenge is inactive or completed, the flags stay set.
    /// </summary>
    void testReward()
    {
        if (got_bomb && got_boost && got_timeslow && _cState.active && !_cState.isCompleted)
        {
            got_bomb = false;
            got_boost = false;
            got_timeslow = false;
            increase(1);
            calculatePercentage(reward);
        }
    }

    private void reward()
    {
        cc.increaseCoins(_cState.rewardValue);
        cc.actualizeLerping();
        
    }
}
