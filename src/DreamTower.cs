using UnityEngine;

public class DreamTower : MonoBehaviour {

    float previousX;
    float x;

	// Use this for initialization
	void Start () 
    {

        previousX = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {

        if (!PlatformerPlayerPlus.thePlayer)
        {
            return;
        }

        bool right = false;
        bool left = false;

        x = PlatformerPlayerPlus.thePlayer.transform.position.z;

        if (x > -10)
        {
            return;
        }

        if (x != previousX)
        {

            if (x < previousX)
            {
                right = true;
            }
            else
            {
                left = true;
            }
            previousX = x;

            Vector3 v = new Vector3(0, 0, 0);

            if (right)
            {
                v = new Vector3(transform.localScale.x + 0.09f, transform.localScale.y + 0.09f, transform.localScale.z);
            }
            else if (left)
            {
                v = new Vector3(transform.localScale.x - 0.09f, transform.localScale.y - 0.09f, transform.localScale.z);
            }

            if (right || left)
            {
                iTween.ScaleTo(gameObject, v, 0.5f);
            }

        }
	}
}
