/*
 * When a collider on layer 14 enters the trigger, spawns particles and sets the parent Animator's
 * activated flag; further triggers are ignored until the reset 3.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class SporeFlower : MonoBehaviour
{
    public ParticleSystem particles;

    private Animator anim;
    private bool activated;

	void Start ()
	{
        anim = transform.parent.GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider c)
    {
        if(c.gameObject.layer == 14 && !activated)
        {
            Instantiate(particles, transform.position, Quaternion.Euler(270, 0, 0));

            anim.SetBool("activated", true);
            StartCoroutine("wait");

            activated = true;
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(3.2f);

        anim.SetBool("activated", false);
        activated = false;
    }
}
