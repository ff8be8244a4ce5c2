/*
 * Shows or hides a button object at random. On Start and on each OnSpawn, it is activated when a
 * roll between 0 and 1 is below eventPropability (0.3 gives about 30%) and deactivated otherwise.
 * A positive TimeToButtonVanish hides it again after that many seconds, and OnDespawn hides it at
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class randomEnableEventTrigger : MonoBehaviour {

  public GameObject environmentButtonObject;
  public float TimeToButtonVanish = -1f;
  public float eventPropability = 1f;

	void Start ()
  {
    randomEnable();
  }
	
  public void OnSpawn()
  {
      randomEnable();
  }

  public void OnDespawn()
  {
    if(environmentButtonObject != null)
      environmentButtonObject.SetActive(false);
  }

  void randomEnable()
  {
    float realPropability = UnityEngine.Random.Range(0f, 1f);
    if (realPropability < eventPropability)
    {
      if (environmentButtonObject != null)
      {
        environmentButtonObject.SetActive(true);
        if (TimeToButtonVanish > 0)
          StartCoroutine(delayedVanish());

      }
    }
    else
    {
      if (environmentButtonObject != null)
        environmentButtonObject.SetActive(false);
    }
  }

  IEnumerator delayedVanish()
  {
    yield return new WaitForSeconds(TimeToButtonVanish);
    environmentButtonObject.SetActive(false);
  }
}
