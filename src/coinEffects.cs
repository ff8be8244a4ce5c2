/*
 * Spawns a coin prefab at a world position, parents it under the UI target and sets up its
 * FlyToTarget with the target, cycle count and delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class coinEffects : MonoBehaviour
{
    public Transform coinPrefab;
    public RectTransform coinTarget;
    public float timeToSelfMove;
    public Vector3 _3dposition;
    public int cyclesToTarget = 10;

    public void createCoin(Vector3 spawnPosition)
    {
        Transform echoTrans = Instantiate(coinPrefab, spawnPosition, Quaternion.identity);
        
        echoTrans.parent = coinTarget.gameObject.transform;
        echoTrans.position = spawnPosition;
        // The prefab must carry a FlyToTarget component.
        FlyToTarget flyScriptRef = echoTrans.gameObject.GetComponent<FlyToTarget>();

        flyScriptRef.__cycles = cyclesToTarget;
        flyScriptRef.__target = coinTarget;
        flyScriptRef.__timeToSelfMove = timeToSelfMove;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed from the target's world position every frame.
        _3dposition = coinTarget.position;
    }

   
}
