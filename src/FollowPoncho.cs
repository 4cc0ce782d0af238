/*
 * Keeps this particle system 0.3 below and 0.4 back in z from the player, emitting only while the
 * player moves horizontally and it is at or below height 7; it waits one second after level load.
 */
using UnityEngine;

public class FollowPoncho : MonoBehaviour 
{
    private PlatformerPlayerPlus thePlayer;

	void Start ()
	{
	
	}
	
	void Update () 
    {
        if (Time.timeSinceLevelLoad < 1)
            return;

        PlatformerPlayerPlus player = PlatformerPlayerPlus.thePlayer;

        transform.position = new Vector3(player.transform.position.x, player.transform.position.y - 0.3f, player.transform.position.z - 0.4f);

        if (transform.position.y > 7 || player.theRigidbody.velocity.x == 0)
        {
            GetComponent<ParticleSystem>().enableEmission = false;
        }
        else
        {
            GetComponent<ParticleSystem>().enableEmission = true;
        }
	}
}
