/*
 * At start, turns off physics collisions between this collider and every other object with the
 * configured tag that also has a CharacterController.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour {


	public string objectTagToIgnore;
	// Use this for initialization
	void Start () {
		ignoreCollision(objectTagToIgnore);
	}

	void ignoreCollision(string aTag)
	{
		GameObject[] ignoreObjects = GameObject.FindGameObjectsWithTag(aTag);
		for (int i = 0; i < ignoreObjects.Length; i++)
		{
			if (ignoreObjects[i].GetComponent("CharacterController") && ignoreObjects[i] != gameObject)
			{
			Physics.IgnoreCollision (GetComponent<Collider>(), ignoreObjects[i].GetComponent <Collider>());
			}
		}
	}
}
