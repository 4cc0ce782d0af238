/*
 * Passes the inspector's grassType to the Animator's grassType integer in Awake.
 */
using UnityEngine;

public class SwayGrass : MonoBehaviour {

    public int                  grassType;
    private Animator            anim;

    void Awake() 
    {
        anim = GetComponent<Animator>();

        anim.SetInteger("grassType", grassType);
    }
}
