/*
 * Raises difficulty as the player's distance points grow, stepping through the difficulties array
 * and handing each tier's car distance to the car spawner.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour {
    
    [System.Serializable]
    public class difficulty {
        public int points;
        public float carDistance;
    }

    public TransformXtoText Points;
    public carsSpawner carSpawn;
    public difficulty[] difficulties;

    public int __distance_points;

    int nextLevelPoints;
    int maxDiffIndex;

    public int actIndex ;

    public bool __highestDifficultieReached=false;
	// Use this for initialization
	void Start () {
            maxDiffIndex = difficulties.Length - 1;
            nextLevelPoints = difficulties[actIndex].points;
            __highestDifficultieReached = false;
	}
	
	// Update is called once per frame
	void Update () {
            if(!__highestDifficultieReached)
            {
                __distance_points = Points.i_x;
                // The comparison is strictly greater. With thresholds 100 and 300 and actIndex 0,
                // reaching 101 applies tier 0's carDistance and the next threshold becomes 300.
                // After the last tier is applied the index stays clamped and the checks stop.
                if(__distance_points>nextLevelPoints)
                {
                   carSpawn.setSegmentSize(difficulties[actIndex].carDistance);
                   actIndex++;
                    if(actIndex>maxDiffIndex)
                    {
                        actIndex = maxDiffIndex;
                        __highestDifficultieReached = true;
                    }
                   nextLevelPoints = difficulties[actIndex].points;
                }
            }
	}
}
