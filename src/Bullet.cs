/*
 * Moves a spawned bullet forward each frame at a fixed speed, hits the first Enemy-tagged object
 * it collides with, then removes itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private float speed;

    // Start is called before the first frame update
    void Start()
    {
        // Bullets that hit nothing are destroyed after 2 seconds.
        Destroy(gameObject, 2);
        speed = 15;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.forward * Time.deltaTime * speed;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            other.gameObject.GetComponent<Enemy>().Hit(10, CritChance());
            Debug.Log("Hit enemy");
            Destroy(gameObject);
        }
    }

    private bool CritChance()
    {
        int critChance = Random.Range(0, 100);
        // Range(0, 100) yields 0 to 99, so 50 of the 100 values give a critical hit.
        if (critChance < 50)
        {
            return true;
        }
        return false;
    }
}
