/*
 * When this object's Canvas goes from disabled to enabled, counts a game over and, per flag,
 * computes achievements and sends scores.
 */
using UnityEngine;

public class test_for_achivement : MonoBehaviour {

	public GoogleLeaderboard GL;
	public bool testAchievements = true;
	public bool submitScore = true;

	Canvas c;

	bool old_state;
	bool state;

	public Challenge_Rounds c_r;
	public autoTransmitScoresAV aTSAV;


	void Start (){
		c = this.gameObject.GetComponent<Canvas>();
	}

	void Update () {
		if (c != null) {
			state = c.enabled;
			if (state && !old_state) {
				if (c_r != null) {
					c_r.gameoverCount ();
				}
				if (testAchievements) {
					aTSAV.computeAchievements ();
				}
				if (submitScore) {
					aTSAV.transmitScores ();
				}
			}

			// old_state updates only while a Canvas exists, so this fires once per showing.
			old_state = state;
		}

	}

}
