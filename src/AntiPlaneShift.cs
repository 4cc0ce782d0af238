/*
 * Flags the shared player as in an anti field while it stands in a box between this object and its
 * paired otherPlaneShift, and clears the flag when the player leaves. Only an instance with
 * isLeftSide set checks anything; the pair only gives the other x bound. Nothing runs in the first
 * second after the level loads.
 */
using UnityEngine;

public class AntiPlaneShift : MonoBehaviour
{
    private PlatformerPlayerPlus player;
    public AntiPlaneShift otherPlaneShift;
    public bool         isLeftSide;
    /// <summary>
    /// Records that this instance set the player's flag, so it only clears a flag it set itself.
    /// </summary>
    private bool        blocking;
    private bool        done;

	void Start()
    {
        
    }
	
	void Update () 
    {
        if(!done)
        {
            // After the first second, done stays true and this wait is not checked again.
            if(Time.timeSinceLevelLoad < 1)
                return;

            done = true;
        }
        PlatformerPlayerPlus player = PlatformerPlayerPlus.thePlayer;

        if (isLeftSide)
        {
            // The box spans 2 either way in z, from 1 below to 3 above this object in y, and in x
            // lies strictly between the pair and this object, e.g. pair at x 0 and this at x 10
            // covers 0 to 10.
            if(player.transform.position.z > transform.position.z - 2)
            {
                if(player.transform.position.z < transform.position.z + 2)
                {
                    if(player.transform.position.y < transform.position.y + 3)
                    {
                        if(player.transform.position.y > transform.position.y - 1)
                        {
                            if(player.transform.position.x < transform.position.x)
                            {
                                if(player.transform.position.x > otherPlaneShift.transform.position.x)
                                {
                                    player.isInAntiField = true;
                                    blocking = true;
                                    return;
                                }
                            }  
                            if (blocking)
                            {
                                blocking = false;
                                player.isInAntiField = false;
                            }                          
                        }
                        else if(isLeftSide)
                        { 
                            if(blocking)
                            {
                                player.isInAntiField = false;
                                blocking = false;                       
                            }
                        }
                    }
                }
            }     
            if (blocking)
            {
                blocking = false;
                player.isInAntiField = false;
            }
        }
         
	}
}
