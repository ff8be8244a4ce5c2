/*
 * Knocks away "Obstacle"-tagged objects that touch this object, by trigger or by collision. It
 * spawns an optional explosion, disables the obstacle's moveScriptXYZ, frees its Rigidbody
 * constraints and gives it random velocity and spin. Retagging the obstacle "Untagged" means each
 * one is handled only once.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class pushTraffic : MonoBehaviour {

  public Transform explosionPrefab;
  public Vector3 minimalExplosionValues;
  public Vector3 maximalExplosionValues;




  void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.tag == "Obstacle")
    {
      Vector3 position = other.gameObject.transform.position;

      if (explosionPrefab != null)
        Instantiate(explosionPrefab, position, Quaternion.identity);

      moveScriptXYZ mover = other.gameObject.GetComponent<moveScriptXYZ>();
      // Disabling the mover leaves the obstacle to physics alone; clearing the constraints lets it
      // move and rotate on every axis.
      mover.enabled = false;
      Rigidbody body = other.gameObject.GetComponent<Rigidbody>();
      body.constraints = RigidbodyConstraints.None;
      Vector3 velocity = body.velocity;
      // Each axis is drawn on its own between the matching min and max components, so min (0,5,0)
      // and max (0,10,0) throw the obstacle straight up at 5 to 10.
      velocity.y = UnityEngine.Random.Range(minimalExplosionValues.y, maximalExplosionValues.y);
      velocity.x = UnityEngine.Random.Range(minimalExplosionValues.x, maximalExplosionValues.x);
      velocity.z = UnityEngine.Random.Range(minimalExplosionValues.z, maximalExplosionValues.z);
      body.velocity = velocity;
      // With int arguments, Range returns whole numbers from 0 to 359. These are radians per
      // second, capped by the body's maxAngularVelocity.
      float x = UnityEngine.Random.Range(0, 360);
      float y = UnityEngine.Random.Range(0, 360);
      float z = UnityEngine.Random.Range(0, 360);
      body.angularVelocity = new Vector3(x, y, z);
      other.gameObject.tag = "Untagged";
    }
  }

  void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.tag == "Obstacle")
    {
      // The collision path places the explosion at the first contact point, turned so the prefab's
      // up axis follows the surface normal.
      ContactPoint contact = collision.contacts[0];
      Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
      Vector3 position = contact.point;
      if (explosionPrefab != null)
        Instantiate(explosionPrefab, position, rotation);
      moveScriptXYZ mover = collision.gameObject.GetComponent<moveScriptXYZ>();
      mover.enabled = false;
      Rigidbody body = collision.gameObject.GetComponent<Rigidbody>();
      body.constraints = RigidbodyConstraints.None;
      Vector3 velocity = body.velocity;
      velocity.y = UnityEngine.Random.Range(minimalExplosionValues.y, maximalExplosionValues.y);
      velocity.x = UnityEngine.Random.Range(minimalExplosionValues.x, maximalExplosionValues.x);
      velocity.z = UnityEngine.Random.Range(minimalExplosionValues.z, maximalExplosionValues.z);
      body.velocity = velocity;
      float x = UnityEngine.Random.Range(0, 360);
      float y = UnityEngine.Random.Range(0, 360);
      float z = UnityEngine.Random.Range(0, 360);
      body.angularVelocity = new Vector3(x, y, z);
      collision.gameObject.tag = "Untagged";
    }
  }


}
