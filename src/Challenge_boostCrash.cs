/*
 * Counts each boost crash as one step of progress and hands calculatePercentage a reward that adds
 * rewardValue coins to cc and starts its lerp.
 */
using UnityEngine;

public class Challenge_boostCrash : challengeImplementation
{
    public CoinCounter cc;

    public void boostCrash()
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
