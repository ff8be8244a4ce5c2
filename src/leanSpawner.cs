/*
 * On the first Update, not in Start, spawns one pooled instance of each prefab in LeanSpawnObjects
 * at (-150,0,0) through LeanPool. lateStartDone makes sure this runs only once.
 */
using UnityEngine;
using Lean;

public class leanSpawner : MonoBehaviour {

	public GameObject[] LeanSpawnObjects;
    private bool lateStartDone = false;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(!lateStartDone)
        {
            if (LeanSpawnObjects != null)
            {
                foreach (GameObject go in LeanSpawnObjects)
                {
                    LeanPool.Spawn(go,new Vector3(-150,0,0),Quaternion.identity);
                }
            }
            lateStartDone = true;
        }
    }
}
