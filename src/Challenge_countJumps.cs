/*
 * Adds one progress step per jumped() call and hands calculatePercentage a reward that adds
 * rewardValue coins to cc and starts its lerp.
 */
using UnityEngine;

public class Challenge_countJumps : challengeImplementation
{
    public CoinCounter cc;

    public void jumped()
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
