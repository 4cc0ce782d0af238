using UnityEngine;

/// <summary>
/// Only stores the node in focus; it has no per-frame behaviour.
/// </summary>
public class MapCamera : MonoBehaviour {
	
	public MapNodeNew theCurrentMapNode; //The current map node which we are focusing on
	
	void Start () {}
	
	void Update () {
		
	}	
	
}
