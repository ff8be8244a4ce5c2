/*
 * Moves the car-select camera to the x position of a car returned by bCS: the first car at Start,
 * and the previous or next car from toLeftCar and toRightCar. Only the target's x changes. Update
 * moves the camera 10% of the remaining distance each frame, so the speed depends on frame rate.
 * actPos starts at zero, so the camera begins from the origin.
 */
using UnityEngine;

public class moveCarSelectCam : MonoBehaviour {
   public Camera CarSelectCam;
   public buyCarScript bCS;
   private Vector3 newPos;
   private Vector3 actPos;

   private GameObject tmp;

   public void toLeftCar()
  {
        tmp = bCS.getLastCar();
	    float xPos = tmp.transform.position.x;
	
       	newPos = CarSelectCam.transform.position;
       	newPos.x = xPos;
	
  }
   public void toRightCar()
   {
        tmp = bCS.getNextCar();
	    float xPos = tmp.transform.position.x;
	
       	newPos = CarSelectCam.transform.position;
       	newPos.x = xPos;
	
   }  
	void Start () {

        tmp = bCS.getFirstCar();
        float xPos = tmp.transform.position.x;

        newPos = CarSelectCam.transform.position;
        newPos.x = xPos;
        
	}

   void Update () {
       actPos = Vector3.Lerp(actPos,newPos,0.1f);

       CarSelectCam.transform.position = actPos;
   }
}
