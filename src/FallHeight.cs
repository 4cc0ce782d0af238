using UnityEngine;

public class FallHeight : MonoBehaviour 
{
	/// <summary>
	/// Holds a single height value; Start and Update do nothing.
	/// </summary>
	public int fallHeight = -6;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
}
