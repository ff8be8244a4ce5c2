/*
 * Shows a saved traffic-direction flag in a UI toggle; changeTrafficDirection passes the toggle's
 * state to the spawner, may destroy every Obstacle-tagged object, then rereads the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrafficDirectionOption : MonoBehaviour {

	int trafficDirValue;

	public Toggle trafficDirectionToggle;

	public carsSpawner cS;

	private string keyTrafficDir = "TrafficDirectionLeft";

	public bool deleteCarsOnChange = true;

	void Start () {
		computeSettings ();
	}


	public void changeTrafficDirection(){
		cS.saveTrafficDirection (trafficDirectionToggle.isOn);

		if (deleteCarsOnChange) {
			GameObject[] traffic_cars = GameObject.FindGameObjectsWithTag ("Obstacle");
			foreach (GameObject trafficCar in traffic_cars) {
				Destroy (trafficCar);
			}
		}

		// The toggle ends up matching whatever the key holds after the save call; a missing key
		// reads as 0, leaving it off.
		computeSettings();

	}


	void computeSettings(){

		trafficDirValue = PlayerPrefs.GetInt (keyTrafficDir);


		if (trafficDirValue == 0) {			
			trafficDirectionToggle.isOn = false;
		} else {
			trafficDirectionToggle.isOn = true;
		}
	}


}
