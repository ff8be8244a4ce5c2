using UnityEngine;

public class switchCamera : MonoBehaviour {


	public Camera[] cams;

	public int cameraindex;
	public int maxCameras;


	void Start () {
		maxCameras = cams.Length - 1;
	}


	public void nextCamera(){
		int cameraindex_old = cameraindex;
		cameraindex++;
		if (cameraindex > maxCameras) {
			cameraindex = 0;
		}
		// cameraindex must name the camera that is currently enabled. The old one is switched off
		// before the next one is switched on, so a single camera stays on.
		cams [cameraindex_old].enabled = false;
		cams [cameraindex].enabled = true;
	}

}
