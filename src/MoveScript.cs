/*
 * Each frame, multiplies speed by direction per axis; each physics step, writes the result as the
 * Rigidbody's velocity with z set to 0.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour {
  
    private Vector2 movement;
    public Vector2 speed = new Vector2(10,10);
    public Vector2 direction = new Vector2(-1,0);


    // Update is called once per frame
    void Update () {
        movement = new Vector2(
            speed.x*direction.x,
            speed.y*direction.y);
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(movement.x,movement.y);
    }
}
