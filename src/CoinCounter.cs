/*
 * Keeps a persistent coin total and a per-session count for the object it sits on. The total lives
 * in PlayerPrefs under coinKey and is read into coinAllCounter at Start. Touching a Coin-tagged
 * object increments both counts, saves the total, refreshes the text fields, plays effects and
 * destroys the coin. increaseCoins changes only the stored total, so actualize or actualizeLerping
 * must run afterwards to show it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinCounter : MonoBehaviour
{
    public int coinAllCounter;
    public AudioClip soundOnCoinCollect;

    public Text coinAllDisplay;
    public Text coinAllDisplay2;

    public int coinSessionCounter;
    public Text coinSessionDisplay;

    public string coinKey = "coins";
    public Transform coinCollectPrefab;

    /// <summary>
    /// Optional hooks, called only from the trigger path: c_cc is told of each pickup and cE flies
    /// a coin toward the UI.
    /// </summary>
    public challenge_CoinCollector c_cc;
    public coinEffects cE;

    public bool canCollect = true;
    // Use this for initialization
    void Start()
    {
        coinAllCounter = PlayerPrefs.GetInt(coinKey);

        if (coinAllDisplay != null)
        {
            coinAllDisplay.text = coinAllCounter.ToString();
        }

        if (coinAllDisplay2 != null)
        {
            coinAllDisplay2.text = coinAllCounter.ToString();
        }

        coinSessionCounter = 0;

        if (coinSessionDisplay != null)
        {
            coinSessionDisplay.text = coinSessionCounter.ToString();
        }

    }

    public void actualize()
    {
        coinAllCounter = PlayerPrefs.GetInt(coinKey);

        if (coinAllDisplay != null)
        {
            coinAllDisplay.text = coinAllCounter.ToString();
        }

        if (coinAllDisplay2 != null)
        {
            coinAllDisplay2.text = coinAllCounter.ToString();
        }
    }

    public void actualizeLerping() {
      StartCoroutine(lerpNumber());
    }
    
    /// <summary>
    /// Counts the display up from the old in-memory total to the newly stored one. Each 0.1 s step
    /// moves 2.5% of the way toward 1.2 times the target, so the value overshoots rather than
    /// creeping toward it. From 100 to 200 the first step gives 100 + 0.025 * 140 = 103.5. The loop
    /// ends once the value is within 1 of the target, and the exact total is written last. Only
    /// coinAllDisplay is animated.
    /// </summary>
    IEnumerator lerpNumber() {
      float actualValue = coinAllCounter;
      float targetValue = 0;
      
      coinAllCounter = PlayerPrefs.GetInt(coinKey);

      if (coinAllDisplay != null)
      {
          targetValue = coinAllCounter;

          while(actualValue < targetValue - 1) {
            actualValue = Mathf.Lerp(actualValue, targetValue * 1.2f, 0.025f);
            // The overshoot can carry actualValue past the target on the last step, so values at
            // or above it are not shown.
            if(actualValue<targetValue)
              coinAllDisplay.text = ((int)actualValue).ToString();

            yield return new WaitForSeconds(0.1f);
          }
      }

      if (coinAllDisplay != null)
          coinAllDisplay.text = coinAllCounter.ToString();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (canCollect)
        {
            if (collider.gameObject.tag == "Coin")
            {
                coinAllCounter++;

                coinSessionCounter++;

                PlayerPrefs.SetInt(coinKey, coinAllCounter);

                if (soundOnCoinCollect != null)
                    AudioSource.PlayClipAtPoint(soundOnCoinCollect, this.transform.position);

                if (coinAllDisplay != null)
                {
                    coinAllDisplay.text = coinAllCounter.ToString();
                }

                if (coinAllDisplay2 != null)
                {
                    coinAllDisplay2.text = coinAllCounter.ToString();
                }

                if (coinSessionDisplay != null)
                {
                    coinSessionDisplay.text = coinSessionCounter.ToString();
                }

                if (coinCollectPrefab != null)
                {
                    Quaternion rot = Quaternion.identity;
                    Vector3 spawnPos = collider.gameObject.transform.position;
                    Instantiate(coinCollectPrefab, spawnPos, rot);
                }

                if(c_cc!=null)
                {
                    c_cc.coinCollect();
                }

                if(cE!=null)
                {
                    cE.createCoin(collider.gameObject.transform.position);
                }

                // Destroy takes effect only at the end of the frame; clearing the tag first stops
                // another trigger callback in that same frame from counting this coin again.
                collider.gameObject.tag = "Untagged";

                Destroy(collider.gameObject);
                
            }
        }
    }

    /// <summary>
    /// Pickups save coinAllCounter + 1, so the in-memory total must be reloaded with actualize or
    /// actualizeLerping before the next pickup; otherwise this increase is overwritten. The session
    /// count is not changed.
    /// </summary>
    public void increaseCoins(int coins)
    {
        int coinsToIncrease = PlayerPrefs.GetInt(coinKey);

        coinsToIncrease += coins;

        PlayerPrefs.SetInt(coinKey, coinsToIncrease);
    }

    //collisionlistener
    private void OnCollisionEnter(Collision collision)
    {
        // Does the same bookkeeping as the trigger path, but sends no challenge or coin-effect
        // notifications and does not clear the tag first.
        if (canCollect)
        {
            if (collision.gameObject.tag == "Coin")
            {
                coinAllCounter++;

                coinSessionCounter++;

                PlayerPrefs.SetInt(coinKey, coinAllCounter);

                if (soundOnCoinCollect != null)
                    AudioSource.PlayClipAtPoint(soundOnCoinCollect, this.transform.position);

                if (coinAllDisplay != null)
                {
                    coinAllDisplay.text = coinAllCounter.ToString();
                }

                if (coinAllDisplay2 != null)
                {
                    coinAllDisplay2.text = coinAllCounter.ToString();
                }

                if (coinSessionDisplay != null)
                {
                    coinSessionDisplay.text = coinSessionCounter.ToString();
                }

                if (coinCollectPrefab != null)
                {
                    Quaternion rot = Quaternion.identity;
                    Vector3 spawnPos = collision.gameObject.transform.position;
                    Instantiate(coinCollectPrefab, spawnPos, rot);
                }

                Destroy(collision.gameObject);
            }
        }
    }
}
