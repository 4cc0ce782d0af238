using UnityEngine;

public class RandomTreeColour : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Red ranges 0.2 to 1.1, green and blue 0.3 to 0.7, with one roll per tree.
		Color c = new Color(0.2f + Random.Range(0f, 0.9f), 0.3f + Random.Range(0f, 0.4f), 0.3f + Random.Range(0f, 0.4f), 1);
		GetComponent<Renderer>().material.color = c;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
