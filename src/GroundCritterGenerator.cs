using UnityEngine;
using System.Collections;

public class GroundCritterGenerator : MonoBehaviour
{
  public GameObject frog;
  public GameObject glib1;
  public GameObject glib2;
  public GameObject grabber;
  public GameObject rusty;
  public GameObject popUp;
  public GameObject snail;
  public GameObject worm;
  public GameObject limpet;
  public GameObject smasher;
  public static float waitTime = 0.0f;
  private static int currentLargeCritters;

  private void Start()
  {
    if ((double) GroundCritterGenerator.waitTime == 0.0)
      GroundCritterGenerator.currentLargeCritters = 0;
    this.StartCoroutine("wait");
    GroundCritterGenerator.waitTime += 1f / 1000f;
  }

  private void create()
  {
    GameObject gameObject;
    switch (Random.Range(1, 13))
    {
      case 1:
      case 2:
      case 3:
        gameObject = Object.Instantiate((Object) this.snail, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 4:
        gameObject = Object.Instantiate((Object) this.limpet, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 5:
        gameObject = Object.Instantiate((Object) this.worm, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 6:
        gameObject = Object.Instantiate((Object) this.smasher, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 7:
        gameObject = Object.Instantiate((Object) this.frog, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 8:
        gameObject = Object.Instantiate((Object) this.popUp, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 9:
        if (GroundCritterGenerator.currentLargeCritters > 2)
        {
          this.create();
          return;
        }
        gameObject = Object.Instantiate((Object) this.glib1, this.transform.position, Quaternion.identity) as GameObject;
        ++GroundCritterGenerator.currentLargeCritters;
        break;
      case 10:
        if (GroundCritterGenerator.currentLargeCritters > 2)
        {
          this.create();
          return;
        }
        gameObject = Object.Instantiate((Object) this.glib2, this.transform.position, Quaternion.identity) as GameObject;
        ++GroundCritterGenerator.currentLargeCritters;
        break;
      case 11:
        Vector3 position = new Vector3(this.transform.position.x, this.transform.position.y + 8f, this.transform.position.z + 0.5f);
        gameObject = Object.Instantiate((Object) this.grabber, position, Quaternion.identity) as GameObject;
        break;
      case 12:
        if (GroundCritterGenerator.currentLargeCritters > 2)
        {
          this.create();
          return;
        }
        gameObject = Object.Instantiate((Object) this.rusty, this.transform.position, Quaternion.identity) as GameObject;
        ++GroundCritterGenerator.currentLargeCritters;
        break;
      default:
        break;
    }
    Object.Destroy((Object) this.gameObject);
  }

  private IEnumerator wait()
  {
    yield return (object) new WaitForSeconds(GroundCritterGenerator.waitTime);
    this.create();
  }
}
