/*
 * On first launch, detected through a PlayerPrefs flag, hides the listed canvases, shows the
 * chosen one and stores the flag so later launches skip this.
 */
using UnityEngine;

public class firstStartCanvasSetter : MonoBehaviour {

    public Canvas[] canvasToDeactivate;
    public Canvas canvasToActivate;


    
    		
	void Start () {

        // GetInt returns 0 for a missing key, which is how a first start is recognized.
        int firstStartUp = PlayerPrefs.GetInt("firstStartUp");

        if (firstStartUp == 0)
        {

            if (canvasToDeactivate != null)
            {
                foreach (Canvas c in canvasToDeactivate)
                {
                    c.enabled = false;
                }
            }
            if (canvasToActivate != null)
            {
                canvasToActivate.enabled = true;
            }

            PlayerPrefs.SetInt("firstStartUp", 1);
        }
        	
	}
	

}
