/*
 * Keeps one light's shadows in step with a UI toggle and a saved integer under keyShadow: Start
 * reads the value into the toggle and the light, and changeShadow writes the toggle's state back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowManagerToggling : MonoBehaviour {
	
	int ShadowsSet;
	private string keyShadow = "ShadowEnabled";

	public Toggle Shadow_toggle;

	bool __ShadowOn;


	public Light mylight;


	void Start () {
		computeSettings ();
	}

	/// <summary>
	/// On means hard shadows; no soft shadow setting is used.
	/// </summary>
	void setShadow(){

		if (__ShadowOn) {
			mylight.shadows = LightShadows.Hard;
		} else {
			mylight.shadows = LightShadows.None;
		}
	}

	public void changeShadow(){

		if (Shadow_toggle != null) {
			if (Shadow_toggle.isOn) {
				__ShadowOn = true;
				PlayerPrefs.SetInt (keyShadow, 1);
			} else {
				__ShadowOn = false;
				PlayerPrefs.SetInt (keyShadow, 0);
			}
			setShadow ();
		}

	}


	void computeSettings(){

		// A missing key reads as 0, so shadows start off until the toggle is first turned on.
		ShadowsSet = PlayerPrefs.GetInt (keyShadow);


		if (ShadowsSet == 0) {
			__ShadowOn = false;
			if (Shadow_toggle != null) {
				Shadow_toggle.isOn = false;
			}
		} else {
			__ShadowOn = true;
			if (Shadow_toggle != null) {
				Shadow_toggle.isOn = true;
			}
		}

		setShadow ();
	}
}
