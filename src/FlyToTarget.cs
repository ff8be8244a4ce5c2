/*
 * Waits __timeToSelfMove seconds, then on each physics step slides the object in equal steps to
 * its parent's local origin, arriving after __cycles steps. On the following step it spawns
 * destroyFx, if set, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class FlyToTarget : MonoBehaviour {

	//Параметры снаряда
	public Transform __target;

	//parametrs
	private bool flies = false;
	private Vector3 tmpPosition;
	public float __timeToSelfMove { get; set;}
	public int __cycles { get; set;}
	private Vector3 steps;
	private int cyc_cnt;
	public Transform destroyFx;

	private Vector3 zero;
	private float distance;
	private int cycles_left;

	void Start () {
		StartCoroutine(delayToFly());
		steps = transform.localPosition * (1 / (float)__cycles);
		cyc_cnt = 0;
		zero = Vector3.zero;
	}

	IEnumerator delayToFly()
	{
		yield return new WaitForSeconds(__timeToSelfMove);
		flies = true;
	}

	void FixedUpdate () {
		if (flies)
		{
			cycles_left = __cycles - cyc_cnt;
			if (cycles_left >0)
			{
				// Dividing the remaining offset by the steps left keeps every step equal. For
				// example, from (8,0,0) with 4 steps left, each step removes (2,0,0).
				steps = transform.localPosition * (1 / (float)cycles_left);
				tmpPosition =  transform.localPosition - steps;
			}
			else
			{
				tmpPosition = UnityEngine.Vector3.zero;
			}
			transform.localPosition = tmpPosition;
			cyc_cnt++;
			if (cyc_cnt > __cycles)
			{
				tmpPosition = UnityEngine.Vector3.zero;
				transform.localPosition = tmpPosition;
				if (destroyFx != null)
				{
					Transform instance;
					instance = Instantiate(destroyFx, gameObject.transform.position, Quaternion.identity);
					// The effect shares this object's parent, so it stays in that parent's space.
					instance.parent = this.gameObject.transform.parent;
				}
				Destroy(gameObject);
			}
		}


	}
}
