/*
 * Each frame, multiplies speed by direction on all three axes; each physics step, writes the
 * result as the attached Rigidbody's velocity.
 */
using UnityEngine;

public class moveScriptXYZ : MonoBehaviour {
  
    private Vector3 movement;
    public Vector3 speed = new Vector3(1,1,1);
    public Vector3 direction = new Vector3(-1,0,0);


    // Update is called once per frame
    void Update () {
        movement = new Vector3(
            speed.x*direction.x,
            speed.y*direction.y,
		    speed.z*direction.z);
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(movement.x,movement.y,movement.z);
    }
}
