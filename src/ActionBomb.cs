/*
 * startDelayedBomb runs a coroutine that waits the given delay and then destroys the obstacles,
 * optionally placing an explosion at each. Afterwards it sends bombed to the challenge timer's
 * object if one is set.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Clears the traffic: after a delay every Obstacle-tagged object is destroyed.
/// </summary>
public class ActionBomb : MonoBehaviour
{
    public Transform explosionPrefab;

    public ChallengeTimer cT;

    public void startDelayedBomb(float delay)
    {
        StartCoroutine(delayedBomb(delay));
    }

    IEnumerator delayedBomb(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Only objects tagged Obstacle when the wait ends are caught; later spawns survive.
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        foreach (GameObject obstacle in obstacles)
        {
            if (explosionPrefab != null)
                Instantiate(explosionPrefab, obstacle.transform.position, Quaternion.identity);
            Destroy(obstacle);
        }

        if (cT != null)
            cT.gameObject.SendMessage("bombed");
    }
}
