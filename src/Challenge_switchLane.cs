/*
 * Adds one progress step per switchingLane() call, which carGameController makes on each lane
 * change, and hands calculatePercentage a coin reward.
 */
using UnityEngine;

public class Challenge_switchLane : challengeImplementation
{
    public CoinCounter cc;

    public void switchingLane()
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
