/*
 * Adds one progress step per boosted() call and hands calculatePercentage a reward that adds
 * rewardValue coins to cc and starts its lerp.
 */
using UnityEngine;

public class Challenge_countBoost : challengeImplementation
{
    public CoinCounter cc;

    public void boosted()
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
