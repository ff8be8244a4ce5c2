/*
 * Holds a prefab's menu name and colour, and a serializable weighted animator trigger whose band
 * bounds randomAnimatorTrigger fills.
 */
using System;
using UnityEngine;

public class PrefabDisplayedName : MonoBehaviour
{
  public String displayedName;
  public Color carColorForMenue;
}

[Serializable]
public class PropabilityString
{
  public String trigger = "tr";
  [Range(0.001f, 100)]
  public float propability = 1;
  public float __propabilitySumMin;
  public float __propabilitySumMax;

  public PropabilityString()
  {
  }
}
