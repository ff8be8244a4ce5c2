/*
 * Counts each collected coin as one step of progress; its reward runs through a coroutine that
 * waits 0.3 seconds before adding rewardValue coins to cc and starting its lerp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class challenge_CoinCollector : challengeImplementation
{
    public CoinCounter cc;

    public void coinCollect()
    {
        increase(1);
        calculatePercentage(reward);
    }

    private void reward()
    {
        StartCoroutine(delayedReward());
    }

    IEnumerator delayedReward()
    {
        yield return new WaitForSeconds(0.3f);

        cc.increaseCoins(_cState.rewardValue);
        cc.actualizeLerping();
    }


}
