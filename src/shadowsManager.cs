/*
 * Treats an array of directional lights as shadow levels, enabling the one at the current index
 * and showing its QualityText after ButtonText on a label. Start restores the saved index clamped
 * to the array; changeShadowSetting advances it, wrapping to 0, and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class shadowsManager : MonoBehaviour {

	int shadowSet;
	public Text ShadowButtonText;
	[System.Serializable]
	public class LightObject
	{
		public Light light;
		public string QualityText;
	}

	public LightObject[] DirectionalLightObject;

	private string keyShadow = "shadowLevel";

	public string ButtonText = "SHADOWS    ";
	public int __shadowConfigID;
	int maxConfigID;


	void Start () {		
		__shadowConfigID = PlayerPrefs.GetInt (keyShadow);

		// With three entries maxConfigID is 2, so a saved 5 becomes 2 and a negative value becomes
		// 0.
		maxConfigID = DirectionalLightObject.Length - 1;

		if (__shadowConfigID > maxConfigID) {
			__shadowConfigID = maxConfigID;
		}
		if (__shadowConfigID < 0) {
			__shadowConfigID = 0;
		}


		setShadows (__shadowConfigID);
	}


	public void setShadows(int shadowLevel){      

		if (DirectionalLightObject!=null) {
			foreach (LightObject lightObject in DirectionalLightObject) {
				// Only the entry at the level's index is on, and the button shows its QualityText.
				if (lightObject != DirectionalLightObject[shadowLevel]) {					
					lightObject.light.enabled = false;
				} else {
					lightObject.light.enabled = true;
					if (ShadowButtonText != null) {
						ShadowButtonText.text = ButtonText + lightObject.QualityText;
					}
				}
			}
		}


	}


	public void changeShadowSetting(){
		// maxConfigID is set only in Start; before that it is 0, so every press yields level 0.
		__shadowConfigID++;
		if(__shadowConfigID>maxConfigID){
			__shadowConfigID = 0;
		}

		setShadows (__shadowConfigID);
		PlayerPrefs.SetInt (keyShadow, __shadowConfigID);

	}



}
