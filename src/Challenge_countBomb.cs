/*
 * Adds one progress step per bombed() call and hands calculatePercentage a reward that adds
 * rewardValue coins to cc and starts its lerp.
 */
using UnityEngine;

public class Challenge_countBomb : challengeImplementation
{
    public CoinCounter cc;

    public void bombed()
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
