/*
 * When a collider tagged EventTrigger enters this object's trigger, the environment button is
 * shown with a set chance and optionally hidden again after a delay.
 */
using UnityEngine;
using System.Collections;

public class enableEventButton : MonoBehaviour {

    public GameObject environmentButtonObject;

    public float eventPropability = 1f;

    public float TimeToButtonVanish = -1f;

    void OnTriggerEnter(Collider collider)
    {

        if (collider.gameObject.tag == "EventTrigger") {

            // Random.Range with float bounds returns 0 to 1 inclusive, so a chance of 0.3 shows
            // the button on rolls below 0.3 and a chance of 0 never does.
            float rand = Random.Range(0, 1f);

            if (rand < eventPropability)
            {

                if (environmentButtonObject != null)
                {
                    environmentButtonObject.SetActive(true);

                    // Zero or below, including the default -1, means this component never hides
                    // the button again.
                    if (TimeToButtonVanish > 0)
                    {
                        StartCoroutine(delayedVanish());
                    }
                }
            }
        }
        
    }

    IEnumerator delayedVanish()
    {
        yield return new WaitForSeconds(TimeToButtonVanish);
        environmentButtonObject.SetActive(false);
    }
    

}
