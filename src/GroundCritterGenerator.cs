/*
 * Spawns one random ground critter at its own position after a short staggered delay, then
 * destroys itself. A static wait time grows by a thousandth of a second per generator. A static
 * count, shared by all generators, caps the larger critter types.
 */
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
    // The count is reset only while waitTime is still zero, before any generator has added to it.
    if (GroundCritterGenerator.waitTime == 0.0f)
      GroundCritterGenerator.currentLargeCritters = 0;
    // The coroutine reads waitTime before the increment below, so the first generator waits 0 s,
    // the second 0.001 s and the third 0.002 s.
    this.StartCoroutine("wait");
    GroundCritterGenerator.waitTime += 1f / 1000f;
  }

  private void create()
  {
    GameObject critter;
    // Range(1, 13) yields 1 to 12. Snails take three of the twelve outcomes, and every other
    // critter takes one each.
    switch (Random.Range(1, 13))
    {
      case 1:
      case 2:
      case 3:
        critter = Object.Instantiate(this.snail, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 4:
        critter = Object.Instantiate(this.limpet, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 5:
        critter = Object.Instantiate(this.worm, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 6:
        critter = Object.Instantiate(this.smasher, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 7:
        critter = Object.Instantiate(this.frog, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 8:
        critter = Object.Instantiate(this.popUp, this.transform.position, Quaternion.identity) as GameObject;
        break;
      case 9:
        // Once three large critters have been spawned, rolling glib1, glib2 or rusty rerolls by
        // recursion instead of spawning.
        if (GroundCritterGenerator.currentLargeCritters > 2)
        {
          this.create();
          return;
        }
        critter = Object.Instantiate(this.glib1, this.transform.position, Quaternion.identity) as GameObject;
        ++GroundCritterGenerator.currentLargeCritters;
        break;
      case 10:
        if (GroundCritterGenerator.currentLargeCritters > 2)
        {
          this.create();
          return;
        }
        critter = Object.Instantiate(this.glib2, this.transform.position, Quaternion.identity) as GameObject;
        ++GroundCritterGenerator.currentLargeCritters;
        break;
      case 11:
        // The grabber appears 8 units above the generator and 0.5 further along Z.
        Vector3 position = new Vector3(this.transform.position.x, this.transform.position.y + 8f, this.transform.position.z + 0.5f);
        critter = Object.Instantiate(this.grabber, position, Quaternion.identity) as GameObject;
        break;
      case 12:
        if (GroundCritterGenerator.currentLargeCritters > 2)
        {
          this.create();
          return;
        }
        critter = Object.Instantiate(this.rusty, this.transform.position, Quaternion.identity) as GameObject;
        ++GroundCritterGenerator.currentLargeCritters;
        break;
      default:
        break;
    }
    // Each generator spawns at most once, since it is destroyed right after choosing.
    Object.Destroy(this.gameObject);
  }

  private IEnumerator wait()
  {
    yield return new WaitForSeconds(GroundCritterGenerator.waitTime);
    this.create();
  }
}
