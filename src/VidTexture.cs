using UnityEngine;

public class VidTexture : MonoBehaviour {
	
	private MovieTexture movie; //Our movie texture
	private bool done;
	public float time = 2.25f;
	public bool autoPlay = true; //Whether or not the movie should play automatically
	
	void Start () { //Perform any inital setup
		movie = GetComponent<GUITexture>().texture as MovieTexture; //Cast the texture of this gameObject to a movie texture
		GetComponent<AudioSource>().clip = movie.audioClip; //Cast the movie texture audio clip to this oneless confusing
		// When the delay is over 3 s, the movie is started and paused right away.
		if(time > 3.0f) {
			movie.Play();
			movie.Pause();
		}
	}
	
	void Update(){
		
		// The done flag starts playback only once, after `time` seconds (2.25 by default).
		if(Time.timeSinceLevelLoad > time && !done) {
			movie.Play();
			GetComponent<AudioSource>().Play();
			done = true;
		}
	}
}
