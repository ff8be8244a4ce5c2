/*
 * Adds one progress step per DistanceIncrease() call and hands calculatePercentage a reward that
 * adds rewardValue coins to cc and starts its lerp.
 */
using UnityEngine;

public class challenge_DriveDistance : challengeImplementation
{
    public CoinCounter cc;
    public void DistanceIncrease()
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
