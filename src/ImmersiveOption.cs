/*
 * Keeps full-screen mode in PlayerPrefs under "immersiveEnabled", linked to a UI toggle. A stored
 * 0 means the toggle is on and the game is full screen; any other value means off. Start applies
 * the stored value, and changeImmersive saves the toggle's state and applies it again.
 */
using UnityEngine.UI;
using UnityEngine;

public class ImmersiveOption : MonoBehaviour {
	private int ImmersiveValue;
	public Toggle ImmersiveToggle;
	private string keyImmersive = "immersiveEnabled";

    // Use this for initialization
    void Start () {
		computeSettings();
	}

	public void changeImmersive ()
	{
		if(ImmersiveToggle.isOn)
        {  PlayerPrefs.SetInt(keyImmersive,0);  }
		else
        {   PlayerPrefs.SetInt(keyImmersive,1);   }
        computeSettings();

	}

	private void computeSettings()
	{
        ImmersiveValue = PlayerPrefs.GetInt(keyImmersive);

        if (ImmersiveValue == 0)
			ImmersiveToggle.isOn = true;
		else
			ImmersiveToggle.isOn = false;

		Screen.fullScreen = ImmersiveToggle.isOn; //Immersive
	}

}
