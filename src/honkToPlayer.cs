/*
 * At Start, finds the object tagged "Player", then measures the distance to it every frame. The
 * first time the player comes within honk_distance, it plays honkSound once at this position and
 * shows honkObject for honkObjectTime seconds. hasHonked is only ever set to true, so this happens
 * once per component.
 */
using UnityEngine;

public class honkToPlayer : MonoBehaviour
{
    private GameObject player;
    private Transform p_transform;

    private bool hasHonked;

    public float actual_distance;
	
	public float honk_distance = 5;

	public AudioClip honkSound;

    public GameObject honkObject;
    public float honkObjectTime = 1;
    private Vector3 delta;

    private float ttl = -1;
    // Use this for initialization
    void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        p_transform = player.GetComponent<Transform>();
    }

    void Update()
    {
        delta = transform.position - p_transform.position;
        actual_distance = delta.magnitude;

        if (!hasHonked && actual_distance < honk_distance)
        {
            hasHonked = true;
			if(honkSound!=null)
			{
				AudioSource.PlayClipAtPoint(honkSound,transform.position);
			}
            // ttl starts at -1, so the countdown below runs only after a honk.
            ttl =honkObjectTime;
            if(honkObject!=null)
            {
                honkObject.SetActive(true);
            }
        }

        if (hasHonked && ttl>0)
        {
            ttl -=Time.deltaTime;
            // honkObject is hidden on the frame ttl drops below zero, after which the countdown
            // condition fails.
            if(ttl<0 && honkObject!=null)
            {
                honkObject.SetActive(false);
            }
        }
    }
}
