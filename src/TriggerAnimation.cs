using UnityEngine;

public class TriggerAnimation : MonoBehaviour {

	// This is the animation controller to communicate with
	public Animator CameraAnimator;

	// These are trigger condition tupples
	public triggers[] triggerSets;
	[System.Serializable]
	public class triggers{
		public string TagText;
		public string TriggerText;
	}

	// Every Trigger Enter we are comparing the set trigger tage with the entering collider
	void OnTriggerEnter(Collider collider)
	{
		if (triggerSets != null) {
			// Going through all trigger settings
			foreach (triggers triggerSet in triggerSets) {
				// There is no break, so every entry whose tag matches fires its trigger, and
				// several entries for one tag fire several triggers.
				if ((collider.gameObject.tag == triggerSet.TagText) && (CameraAnimator != null)) {
					// if tags are the same trigger the animator
					CameraAnimator.SetTrigger (triggerSet.TriggerText);
				}
			}
		}

	}
}
