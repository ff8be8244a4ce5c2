/*
 * Swaps which box colliders are active: dismount disables every collider in one array, then
 * enables every one in the other.
 */
using UnityEngine;

public class dismount_traffic : MonoBehaviour {

	

    public BoxCollider[] deactivationBoxCollider;
    public BoxCollider[] activationBoxCollider;

    public void dismount()
    {
        if (deactivationBoxCollider != null)
        {
            foreach (BoxCollider b in deactivationBoxCollider)
            {
                b.enabled = false;
            }
        }
        // Enabling runs after disabling, so a collider listed in both arrays ends up enabled.
        if (activationBoxCollider != null)
        {
            foreach (BoxCollider b in activationBoxCollider)
            {
                b.enabled = true;
            }
        }
    }
    
}
