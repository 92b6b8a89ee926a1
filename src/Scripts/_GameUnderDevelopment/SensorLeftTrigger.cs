/*
 * While a collider tagged "Barrier" stays in this trigger, the parent moves right along its own
 * axes at five units per second.
 */
using UnityEngine;

public class SensorLeftTrigger : MonoBehaviour {
	private Transform transformRef;
	// Use this for initialization
	void Start () {
		transformRef = transform.parent;
	}

	void OnTriggerStay(Collider _other)
	{
		if(_other.CompareTag("Barrier"))
		{
			transformRef.Translate(Vector3.right * 5.0f * Time.deltaTime);
		}
	}
}
