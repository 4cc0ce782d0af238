/*
 * Runs the tower ending. Start turns off particle emission and starts sceneTimer, which starts the
 * camera zoom at 3 s and the beam expansion at 8 s. At 13.5 s it turns on the particles and plays
 * the clip, and at 23.5 s it asks GameManager for scene 55.
 */
using UnityEngine;
using System.Collections;

public class endingTower : MonoBehaviour {
	public GameObject beam;
	public ParticleSystem theParticles;
	 float cameraHeight;
	public Camera playerCamera;
	public AudioClip clip;
	public float cameraDistance = 40f;
	void Start () {
		theParticles.enableEmission = false;
		StartCoroutine("sceneTimer");
	}
	
	// Update is called once per frame
	void Update () {
	}
	IEnumerator sceneTimer()
	{
		yield return new WaitForSeconds(3f);
		StartCoroutine("cameraSceneZoomOutNoPerspective");
		yield return new WaitForSeconds(5f);
		StartCoroutine("expandBeam");
		yield return new WaitForSeconds(5.5f);
		theParticles.enableEmission = true;
		GetComponent<AudioSource>().PlayOneShot(clip, MusicManager.theMusicManager.maxSFXVolume);
		yield return new WaitForSeconds(10f);
		GameManager.theGameManager.nextScene = 55;
		GameManager.theGameManager.currentGameState++;
	}
	public IEnumerator cameraSceneZoomOutNoPerspective(){
		float aTime = 1000f;
		float t = 0f; 
		
		while(t < 1f)
		{
			// cameraHeight starts at 0. Height and distance approach 10 and 110 by compounding
			// lerps, and the camera is placed in local space with x 0.
			cameraHeight = Mathf.Lerp(cameraHeight, 10f, t);
			cameraDistance = Mathf.Lerp(cameraDistance, 110f, t);
			playerCamera.transform.localPosition = new Vector3(0f, cameraHeight, cameraDistance);

			yield return null;
			t += Time.deltaTime / aTime;
		}
	}
	/// <summary>
	/// Grows the beam towards a scale of 5 by 34 by 1 and alpha 0.6 with the same compounding lerp.
	/// </summary>
	public IEnumerator expandBeam()
	{
	float aTime = 220f;
		Vector3 theScale = new Vector3 (5f, 34f, 1f);
		Color theColour = new Color(1f, 1f, 1f, 0.6f);
		SpriteRenderer s = beam.GetComponent<SpriteRenderer>();
		float t = 0f; 
		
		while(t < 1f)
		{
			beam.transform.localScale = Vector3.Lerp(beam.transform.localScale, theScale, t);
			s.color = Color.Lerp(s.color, theColour, t);
			yield return null;
			t += Time.deltaTime / aTime;
		}
	}
	
	/// <summary>
	/// Frustum height is 2·d·tan(fov/2), so a 60° field of view at distance 10 gives about 11.55.
	/// </summary>
	float FrustumHeightAtDistance(float distance)
	{
		return 2.0f * distance * Mathf.Tan(playerCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}
	
	/// <summary>
	/// This inverts the height formula: a height of 11.55 at distance 10 gives about 60°.
	/// </summary>
	float FOVForHeightAndDistance(float height, float distance)
	{
		return 2.0f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
	}
}
