/*
 * Holds one level-select map node: its links to neighbours, the scene and entry point it leads to,
 * and its name and picture. When it has connections, Start colours it red if current and white
 * otherwise. Start also points its BounceBetween between itself and its first connection.
 * MapController runs fadeColour as a coroutine when the selection moves.
 */
using UnityEngine;
using System.Collections;

public class MapNode : MonoBehaviour {
	
	public bool unlocked;
	public bool isCurrentNode;
	
	public MapNode[] nodeConnections;
	public MapNode nodeLeft;
	
	public MapNode nodeRight;
	public MapNode nodeUp;
	public MapNode nodeDown;
	
	public LineRenderer lRenderer;
	
	public int mapNodeID = -1;
	
	public bool isMiniNode;
	
	public bool isFading;
	
	public Vector3 positionTarget;
	public int sceneTarget = -1;
	public string theLevelName;
	public Sprite theLevelPicture;
	
	public BounceBetween bounce;
	// Use this for initialization
	void Start () {

		if(isCurrentNode) {
			unlocked = true;
		}
		
		if(nodeConnections.Length == 0) { return; }
		
		if(isCurrentNode) {
			GetComponent<SpriteRenderer>().color = Color.red;
		} else {
			GetComponent<SpriteRenderer>().color = Color.white;
		}
		
		// Both points sit 0.25 further along z, and bounce.positions needs at least two entries.
		bounce.positions[0] = new Vector3(transform.position.x, transform.position.y, transform.position.z+0.25f);
		bounce.positions[1] = new Vector3(nodeConnections[0].transform.position.x, nodeConnections[0].transform.position.y, nodeConnections[0].transform.position.z+0.25f);
		
	}

	void Update () {}
	
	public IEnumerator fadeColour(Color aValue) {
		
		isFading = true;
		float t = 0;
		while (t < 1) {
			// Lerps from the current colour with t rising 3.5 per second, so the fade ends after
			// about 0.29 seconds and speeds up as it goes.
			Color newColor = Color.Lerp(GetComponent<SpriteRenderer>().color, aValue, t);
			GetComponent<SpriteRenderer>().color = newColor;
			yield return null;
            t += Time.deltaTime * 3.5f;

		}
		isFading = false;
	}
	
	IEnumerator wait(){
		
		yield return new WaitForSeconds(0.05f);
		
		bounce.positions[0] = transform.position;
		bounce.positions[1] = nodeConnections[0].transform.position;
			
	}
	
	
}
