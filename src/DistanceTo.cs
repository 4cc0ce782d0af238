using UnityEngine;

public class DistanceTo : MonoBehaviour {

	public GameObject objectTarget;
	float distance;

	// Update is called once per frame
	void Update () 
	{
		// Recomputed every frame, and objectTarget must be assigned.
		distance = Vector3.Distance(transform.position, objectTarget.transform.position);
	}
}
