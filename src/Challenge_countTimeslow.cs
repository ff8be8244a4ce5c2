/*
 * Adds one progress step per timeslowed() call and hands calculatePercentage a reward that adds
 * rewardValue coins to cc and starts its lerp.
 */
using UnityEngine;

public class Challenge_countTimeslow : challengeImplementation
{
    public CoinCounter cc;

    public void timeslowed()
    {
        increase(1);
        calculatePercentage(reward);
    }

    private void reward()
    {
        cc.increaseCoins(_cState.rewardValue);
        cc.actualizeLerping();
    }

}
