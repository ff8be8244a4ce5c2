/*
 * Removes this object, through LeanPool or Destroy, once the Player-tagged transform is more than
 * distanceToSelfdestroy past it on z or x, or once it leaves view after staying visible longer
 * than minimalTimeInsideCam; OnSpawn and OnDespawn reset the timers and flag.
 */
using UnityEngine;
using Lean;

public class selfdestroyWhenCarIsAway : MonoBehaviour {

	public bool selfDestroyEnabled = true;
	public float distanceToSelfdestroy = 200f;
	public bool useLeanPool = false;

	public bool InOutOfCamSelfdestroy = true;
	public float minimalTimeInsideCam = 1f;
	public bool IWasInsideCam = false;

	Transform player;
	float __actualDistance;

	public bool inZDirection = true;

	MeshRenderer my_renderer;

	float timeAlive;
	float timeInsideCam;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ();

		my_renderer = gameObject.GetComponent<MeshRenderer>();
		timeAlive = 0f;
		timeInsideCam = 0f;
	}

	protected virtual void OnSpawn () {
		__actualDistance = 0f;
		IWasInsideCam = false;
		timeAlive = 0f;
		timeInsideCam = 0f;
	}

	protected virtual void OnDespawn () {
		__actualDistance = 0f;
		IWasInsideCam = false;
		timeAlive = 0f;
		timeInsideCam = 0f;
	}

	void Update () {

		timeAlive += Time.deltaTime;

		if (!inZDirection) {
			// The distance is signed, so objects still ahead of the player never pass this check;
			// player at z 450 and object at 240 gives 210, over the default 200.
			__actualDistance = player.position.x - this.transform.position.x;
		} else {
			__actualDistance = player.position.z - this.transform.position.z;
		}

		if (__actualDistance > distanceToSelfdestroy) {
			if (useLeanPool) {
				LeanPool.Despawn(gameObject, 0f);
			} else {
				Destroy (gameObject);
			}
		}

		//start
		if (my_renderer != null) {
			// IWasInsideCam must have been set on an earlier frame, so an object spawned off
			// screen is not removed before it is seen.
			if (IWasInsideCam && !my_renderer.isVisible) {
				if (useLeanPool) {
					LeanPool.Despawn(gameObject, 0f);
				} else {
					Destroy (gameObject);
				}
			}

			if (my_renderer.isVisible) {
				timeInsideCam += Time.deltaTime;
				if (timeInsideCam > minimalTimeInsideCam) {
					IWasInsideCam = true;
				}
			} else {
				timeInsideCam = 0f;
			}
		}
		//end
	}

}
