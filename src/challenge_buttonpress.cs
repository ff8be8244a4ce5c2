/*
 * Adds one progress step per buttonClick() call and hands calculatePercentage a reward that adds
 * rewardValue coins to cc and starts its lerp.
 */
using UnityEngine;

public class challenge_buttonpress : challengeImplementation
{
    public CoinCounter cc;

    public void buttonClick()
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
