/*
 * Fires a random Animator trigger from triggers after a startTime delay, then again after each
 * random wait of minTime to maxTime seconds. Picking is either uniform or weighted. For weighted
 * picks, calculatePropabilitySum lays the weights end to end as [min, max) bands, and a roll
 * between 0 and the sum picks the band it falls in. Start only logs missing triggers or a missing
 * animator and starts the coroutine anyway.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * Script to randomly trigger an animation, just write some Strings which can executed
 * as triggers!
 * 
 * */

public class randomAnimatorTrigger : MonoBehaviour {

  public Animator anim;
  public PropabilityString[] triggers;
  private float timeToNext;
  public float minTime = 10f;
  public float maxTime = 15f;
  public float startTime = 30.0f;

  private int triggerLen;
  private int triggerRnd;
  public bool usePropability = true;
  private float propabilityResult;
  private float overallPropability;
  public bool actualizePropabilities = false;


  void Start () {
    
		if(triggers != null)
    {
      triggerLen = triggers.Length;
      if(triggerLen == 0)
      {
        Debug.LogError("The script randomAnimatorTrigger on '" + name + "' has no triggers!");
      }else
      {
        calculatePropabilitySum();
      }
    }else
    {
      Debug.LogError("The script randomAnimatorTrigger on '" + name + "' has no triggers!");
    }
    if(anim == null)
    {
      Debug.LogError("The script  randomAnimatorTrigger on '" + name + "' has no animator!");
    }
    StartCoroutine(triggerCoroutine());

	}

  /**
   * calculates min- and maxsum for using propability for each trigger
   * */
  void calculatePropabilitySum()
  {
    overallPropability = 0f;
    foreach (var trig in triggers)
    {
      // Weights are raised to at least 0.001 so that every band has some width.
      if (trig.propability <= 0.001f)
        trig.propability = 0.001f;
      // Weights 1 and 3 give bands [0,1) and [1,4) with a sum of 4; a roll of 2.5 picks the second
      // trigger.
      trig.__propabilitySumMin = overallPropability;
      overallPropability += trig.propability;
      trig.__propabilitySumMax = overallPropability;
    }
  }

  IEnumerator triggerCoroutine()
  {

    yield return new WaitForSeconds(startTime);

    while (true)
    {

      if (anim != null && triggers != null)
      {
        if (usePropability == false)
        {
          //randomly choose trigger independent of its propability
          triggerRnd = UnityEngine.Random.Range(0, triggerLen);
          anim.SetTrigger(triggers[triggerRnd].trigger);
        }else
        {
          //only random nr between 0 and the sum of propabilities!
          if (actualizePropabilities)
            calculatePropabilitySum();
          // The float roll can equal the sum exactly, which matches no band, so no trigger fires
          // that round.
          propabilityResult = UnityEngine.Random.Range(0f, overallPropability);
          foreach (var trig in triggers)
          {
            if(propabilityResult >= trig.__propabilitySumMin && propabilityResult < trig.__propabilitySumMax)
            {
              //set animation!
              anim.SetTrigger(trig.trigger);
            }
          }
        }
      }
      timeToNext = UnityEngine.Random.Range(minTime, maxTime);

      yield return new WaitForSeconds(timeToNext);
    }
  }
}
