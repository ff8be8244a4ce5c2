/*
 * Adds one progress step per fuelEmpty() call and hands calculatePercentage a reward that adds
 * rewardValue coins to cc.
 */
using UnityEngine;

public class Challenge_nuFuel : challengeImplementation
{
    public CoinCounter cc;

    void fuelEmpty()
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
