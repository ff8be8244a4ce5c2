/*
 * Holds a position, look rotation and scale as Inspector data, with no behaviour.
 */
using UnityEngine;

public class TransformPreDefine : MonoBehaviour {

	public Vector3 Position;
	public Vector3 LookRotation;
	public Vector3 Scale;
}
