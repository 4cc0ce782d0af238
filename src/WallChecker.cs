/*
 * Caches the shared player reference on Start; nothing else runs here.
 */
using UnityEngine;

public class WallChecker : MonoBehaviour {

    public bool isRightSide;

    private PlatformerPlayerPlus player;
    private bool 	valid;

    private void Start () 
    {
        player = PlatformerPlayerPlus.thePlayer;
    }
}
