/*
 * Spawns traffic cars in one of three lanes, either on a fixed timer (TimedSpawn) or each time the
 * player's coordinate along the road enters a new, further segment of carSegmentSize. inZDirection
 * chooses whether the road runs along z or x, and setTrafficDirection sets the sign of each lane's
 * travel direction on that axis, with the choice saved in and loaded from PlayerPrefs. createCar
 * picks a lane at random, offsets its spawn point by position, skips the spawn if it is too close
 * to the previous one, and configures the spawned car's moveScriptXYZ.
 */
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;

public class carsSpawner : MonoBehaviour
{

    public Transform playerPosition;
    public GameObject[] carPool;
    public bool useLeanPool=true;
    /// <summary>
    /// Per lane: the speed given to the spawned car's moveScriptXYZ, the spawn offset, and the
    /// travel direction whose sign on the road axis setTrafficDirection overwrites.
    /// </summary>
    public Vector3 spawnedCarSpeedLeft;
    public Vector3 preSpawnCarLeft;
    public Vector3 carLeftDirection;
    public Vector3 spawnedCarSpeedMiddle;
    public Vector3 preSpawnCarMiddle;
    public Vector3 carMiddleDirection;
    public Vector3 spawnedCarSpeedRight;
    public Vector3 preSpawnCarRight;
    public Vector3 carRightDirection;
    Vector3 spawnCarPos;
    Quaternion rotation;
    Vector3 direction;
    moveScriptXYZ msxyz;
    Vector3 spawnedCarSpeed;
    /// <summary>
    /// Road-axis coordinate of the last spawn, used for the spacing check on either axis; starts at
    /// 0.
    /// </summary>
    float lastXSpawnPosition;
    /// <summary>
    /// Player coordinate along the road axis; Update writes it only in segment mode.
    /// </summary>
    public float position;
    public float carSegmentSize;
    public int quantizisedPosition;
    int oldQantPos;
    int maxQantPos;
    GameObject spawned;
    public float timeBetweenSpawn=2f;
    public bool __spawnEnabled=true;
    public bool inZDirection=true;
    public bool TimedSpawn=false;
    float timeLeftForNextSpawn=0.0f;
    public float timeScale;

    public bool __LeftSidedTraffic;

    public void setTrafficDirection(bool LeftSided)
    {
        
        // Only the road-axis component is written. The middle lane always travels toward negative;
        // left-sided traffic sends left negative and right positive, right-sided sends left
        // positive and right negative.
        __LeftSidedTraffic = LeftSided;
        if (!inZDirection)
        {
            if (LeftSided)
            {
                carLeftDirection.x = -1f;
                carMiddleDirection.x = -1f;
                carRightDirection.x = 1f; 
            }
            else
            {
                carLeftDirection.x = +1f;
                carMiddleDirection.x = -1f;
                carRightDirection.x = -1f;
            }
        }
        else
        {
            if (LeftSided)
            {
                carLeftDirection.z = -1f;
                carMiddleDirection.z = -1f;
                carRightDirection.z = 1f;
            }else
            {
                carLeftDirection.z = +1f;
                carMiddleDirection.z = -1f;
                carRightDirection.z = -1f;
            }
        }
    }

    void createCar()
    {
        // Left below 0.33, right below 0.66, middle otherwise, so the middle lane gets a slightly
        // larger share.
        float rndNum = Random.Range(0f, 1f);
        if (rndNum < 0.33f)
        {
            spawnCarPos = preSpawnCarLeft;
            direction = carLeftDirection;
            rotation.SetLookRotation(carLeftDirection);
            spawnedCarSpeed = spawnedCarSpeedLeft;
        }
        else if (rndNum >= 0.33f && rndNum < 0.66f)
        {
            spawnCarPos = preSpawnCarRight;
            direction = carRightDirection;
            rotation.SetLookRotation(carRightDirection);
            spawnedCarSpeed = spawnedCarSpeedRight;
        }
        else
        {
            spawnCarPos = preSpawnCarMiddle;
            direction = carMiddleDirection;
            rotation.SetLookRotation(carMiddleDirection);
            spawnedCarSpeed = spawnedCarSpeedMiddle;
        }

        // In timed mode the lane's road-axis spawn coordinate becomes 100 units along its travel
        // direction, e.g. -100 for a lane heading toward negative, before position is added.
        if (TimedSpawn)
        {
            if (!inZDirection)
            {
                spawnCarPos.x = direction.x * 100f;
            }else
            {
                spawnCarPos.z = direction.z * 100f;
            }
        }

        Vector3 spCarPos = spawnCarPos;
        bool hasRoom;

        // A car spawns only if its road-axis coordinate is more than 12 beyond the previous spawn;
        // with the last at 500, a spawn at 510 is skipped (498 is not above 500) and one at 515
        // goes ahead.
        if (!inZDirection)
        {
            spCarPos.x += position;
            hasRoom = (spCarPos.x - 12) > lastXSpawnPosition;
        }
        else
        {
            spCarPos.z += position;
            hasRoom = (spCarPos.z - 12) > lastXSpawnPosition;
        }

        if (hasRoom)
        {

            // Picks a prefab at random; Random.Range with int bounds excludes carPool.Length.
            int i = Random.Range(0, carPool.Length);
            if (useLeanPool)
            {
                spawned = Lean.LeanPool.Spawn(carPool[i], spCarPos, rotation);
            }
            else
            {
                spawned = Instantiate(carPool[i], spCarPos, rotation);
            }
            
            if (!inZDirection)
            {
                lastXSpawnPosition = spCarPos.x;
            }
            else
            {
                lastXSpawnPosition = spCarPos.z;
            }
            
            // The car's move script gets the opposite of the lane direction and the lane's speed,
            // so every prefab in carPool needs a moveScriptXYZ.
            msxyz = spawned.GetComponent<moveScriptXYZ>();
            msxyz.direction = -direction;
            msxyz.speed = spawnedCarSpeed;
        }

        // Timed spawns also turn off autoHomogenize on CollisionKi and set the self-destroy
        // distance to 120, so those prefabs need both components.
        if (TimedSpawn && hasRoom)
        {
            CollisionKi ck = spawned.GetComponent<CollisionKi>();
            ck.autoHomogenize = false;

            selfdestroyWhenCarIsAway selfDestruction = spawned.GetComponent<selfdestroyWhenCarIsAway>();
            selfDestruction.distanceToSelfdestroy = 120f;
        }
    }

    public void saveTrafficDirection(bool LeftSided)
    {
        
        // Stored as 1 for left-sided and 0 for right-sided, then applied immediately.
        if (LeftSided)
        {
            PlayerPrefs.SetInt("TrafficDirectionLeft", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TrafficDirectionLeft", 0);
        }
        
        setTrafficDirection(LeftSided);
    }

    private void Start()
    {
        // GetInt returns 0 for a missing key, so a first run starts with right-sided traffic.
        int loadTrafficDirectionleft = PlayerPrefs.GetInt("TrafficDirectionLeft");

        if (loadTrafficDirectionleft == 0){
            setTrafficDirection(false);
        }else
        {
            setTrafficDirection(true);
        }
    }

    public void setSegmentSize(float SegmentSize) {
        carSegmentSize = SegmentSize;
    }

    // Update is called once per frame
    void Update()
    {
        if (__spawnEnabled)
        {
            if (TimedSpawn)
            {
                // timeScale is copied but not used here; Time.deltaTime already follows
                // Time.timeScale, so slowing time stretches the spawn interval.
                timeScale = Time.timeScale;

                // The countdown starts at 0, so the first car spawns on the first enabled frame.
                timeLeftForNextSpawn -= Time.deltaTime;
                if (timeLeftForNextSpawn < 0)
                {
                    createCar();
                    timeLeftForNextSpawn = timeBetweenSpawn;
                }
            }
            else {
                if (!inZDirection)
                {
                    position = playerPosition.position.x;
                    // The cast truncates toward zero; with carSegmentSize 50, z 149 gives segment
                    // 2 and z 151 gives segment 3.
                    quantizisedPosition = (int)(playerPosition.position.x / carSegmentSize);
                }
                else {
                    position = playerPosition.position.z;
                    quantizisedPosition = (int)(playerPosition.position.z / carSegmentSize);
                }
               

                // Spawns only when the player moves exactly one segment forward since the last
                // frame and into a segment never reached before; backing up and driving forward
                // again does not respawn, and skipping two segments in one frame spawns nothing.
                if ((quantizisedPosition == (oldQantPos + 1))&&(quantizisedPosition > maxQantPos))
                {
                    createCar();
                }
                oldQantPos = quantizisedPosition;

                if (oldQantPos > maxQantPos)
                {
                    maxQantPos = oldQantPos;
                }
            }
        }        
    }
}
