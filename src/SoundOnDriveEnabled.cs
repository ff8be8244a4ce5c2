/*
 * Switches the motor sound, optional effects and animator with driveEnable on the Player-tagged
 * object's carGameController, detecting changes against last frame's state, then ramps the sound's
 * pitch up to endPitch in FixedUpdate.
 */
using UnityEngine;
using UnityStandardAssets;
using UnityStandardAssets.Vehicles.Car;

public class SoundOnDriveEnabled : MonoBehaviour {

    AudioSource motorSound;

    carGameController cGC;
    bool oldstate;
    bool state;

    public bool lerpPitch = true;
    public float endPitch = 1f;
    public float lerpSpeed = 0.02f;

	float actual_pitch = 0f;

    public GameObject drivingFx;

    public bool lerp = false;
	float targetValue;

	public Animator anim;

	void Start () {
		motorSound = gameObject.GetComponent<AudioSource>();
		cGC = GameObject.FindGameObjectWithTag ("Player").GetComponent<carGameController> ();
	}

	void Update () {

		state = cGC.driveEnable;

		if (state != oldstate) {
			
			motorSound.enabled = state;


			if (drivingFx != null) {
				drivingFx.SetActive (state);
			}
			if (anim != null) {
				anim.enabled = state;
			}
			// Pitch jumps to endPitch only when ramping is off and driving starts; any other
			// change, including stopping, resets pitch to 0 and arms the ramp, which runs only
			// while state is true.
			if (!lerpPitch && state) {
				motorSound.pitch = endPitch;
            } else {
				motorSound.pitch = 0f;
				actual_pitch = 0f;
				targetValue = 0.98f * endPitch;
				lerp = true;
			}
		}

		oldstate = state;
	}


    void FixedUpdate () {
		if(state && lerp){
			// Each step closes lerpSpeed of the remaining gap: with endPitch 1 and lerpSpeed 0.02,
			// pitch goes 0.02, then about 0.0396, and snaps to 1 once past 0.98.
			actual_pitch = Mathf.Lerp (actual_pitch, endPitch, lerpSpeed);
			motorSound.pitch = actual_pitch;
			if (actual_pitch > targetValue) {
				lerp = false;
				motorSound.pitch = endPitch;
			}
		}
	}

}
