/*
 * Spawns level tiles ahead of the player along Z or X as the player crosses cells of segmentSize.
 * Tiles come from sets in segmentPool. A set is picked at random and its tiles are placed in
 * order, one per new cell, and another set is picked once it runs out. A set marked loadAll places
 * all its remaining tiles at once through recursion. Benchmark mode uses BenchmarkSet over and
 * over instead. oldQantPos and maxQantPos are shared by Update and createSegment, so a cell
 * triggers a spawn only the first time the player moves forward into it.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using Lean;

public class levelSegmentSpawner : MonoBehaviour
{

    public Transform playerPosition;
    public SegmentSet[] segmentPool;
    public float segmentSize;
    public int preSpawnTile;

    public float __position;
    public int __quantizisedPosition;
    private int oldQantPos;
    private int maxQantPos;

    private int actualSet;
    private int actualTile;
    private int actualTileMax;

    public bool __BenchmarkMode = false;
    public SegmentSet BenchmarkSet;

    public bool useLeanPool = true;
    private bool setDone = true;
    public bool inZDirection = true;

    public Vector3 spawnRotation;
    private Quaternion qRotation;

    private GameObject lastLeanPoolObject;

    /// <summary>
    /// Setting setDone to false makes the following calls continue through this set's tiles instead
    /// of picking a new set.
    /// </summary>
    private int newRandomSetSelection()
    {
        actualSet = UnityEngine.Random.Range(0, segmentPool.Length);
        actualTileMax = segmentPool[actualSet].segmentTiles.Length - 1;
        actualTile = 0;
        setDone = false;
        return actualSet;
    }

    /// <summary>
    /// Places tile tilePos at tilePos * segmentSize along the travel axis.
    /// </summary>
    private void createSegment(int tilePos)
    {
        Vector3 vel;
        if(inZDirection)
        {
            vel = new Vector3(0, 0, tilePos * segmentSize);
        }
        else
        {
            vel = new Vector3(tilePos * segmentSize, 0, 0);
        }
         

        if (!__BenchmarkMode)
        {

            if (setDone)
            {
                newRandomSetSelection();
            }

            lastLeanPoolObject = null;
            if (useLeanPool)
            {
                // When LeanPool.Spawn returns null, a new random set is picked and the spawn is
                // tried again, until an object comes back.
                while (lastLeanPoolObject == null)
                {
                    lastLeanPoolObject = LeanPool.Spawn(segmentPool[actualSet].segmentTiles[actualTile], vel, qRotation);

                    //while loop to check faulty object space
                    if (lastLeanPoolObject == null)
                    {
                        newRandomSetSelection();
                    }
                }
            }
            else
            {
                Instantiate(segmentPool[actualSet].segmentTiles[actualTile], vel, qRotation);
            }


            // Once the last tile of the set has been placed, setDone makes the next call pick a
            // new set.
            actualTile++;
            if (actualTile > actualTileMax)
            {
                setDone = true;
            }

            if (!setDone && segmentPool[actualSet].loadAll)
            {
                // Bumping the tracked positions during recursion to the player cell whose spawn would
                // place the next tile, as Update would have.
                oldQantPos = tilePos - preSpawnTile + 1;

                tilePos++;
                if (oldQantPos > maxQantPos)
                {
                    maxQantPos = oldQantPos;
                }
                createSegment(tilePos);
            }
        }
        else
        {
            // Benchmark mode starts BenchmarkSet again from its first tile each time the set is
            // finished.
            if (setDone)
            {
                actualTileMax = BenchmarkSet.segmentTiles.Length - 1;
                actualTile = 0;
                setDone = false;
            }

            if (useLeanPool)
            {
                LeanPool.Spawn(BenchmarkSet.segmentTiles[actualTile], vel, qRotation);
            }
            else
            {
                Instantiate(BenchmarkSet.segmentTiles[actualTile], vel, qRotation);
            }


            actualTile++;
            if (actualTile > actualTileMax)
            {
                setDone = true;
            }

            if (!setDone && BenchmarkSet.loadAll)
            {
                oldQantPos = tilePos - preSpawnTile + 1;

                tilePos++;
                if (oldQantPos > maxQantPos)
                {
                    maxQantPos = oldQantPos;
                }
                createSegment(tilePos);
            }
        }
    }


    // Use this for initialization
    void Start()
    {
        // The rotation is computed only once, so later changes to spawnRotation have no effect.
        qRotation = Quaternion.Euler(spawnRotation);
    }

    void Update()
    {
        if(inZDirection)
        {
            __position = playerPosition.position.z;
            // The cast cuts the fraction off toward zero; for example, z = 25 with segmentSize 10
            // gives cell 2.
            __quantizisedPosition = (int)(playerPosition.position.z / segmentSize);
        }
        else
        {
            __position = playerPosition.position.x;
            __quantizisedPosition = (int)(playerPosition.position.x / segmentSize);
        }
        

        // Spawns only when the player has moved past both last frame's cell and the furthest cell
        // reached so far. Example: with preSpawnTile 3, entering cell 5 spawns tile 8; going back
        // and then forward again spawns nothing.
        if (__quantizisedPosition > oldQantPos && __quantizisedPosition>maxQantPos)
        {
            createSegment(__quantizisedPosition+preSpawnTile);
        }

        oldQantPos = __quantizisedPosition;

        if (oldQantPos > maxQantPos)
        {
            
            maxQantPos = oldQantPos;
            
        }
    }

    /// <summary>
    /// Serializable lets Unity store each set's tiles and loadAll flag in segmentPool and
    /// BenchmarkSet.
    /// </summary>
    [System.Serializable]
    public class SegmentSet
    {
        public GameObject[] segmentTiles;
        public bool loadAll;
    }
}
