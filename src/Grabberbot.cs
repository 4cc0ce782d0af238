using UnityEngine;
using System.Collections;

public class Grabberbot : MonoBehaviour
{
  public float changeDirectionFrequency = 1f;
  public float groundedTimer = 8f;
  public float airTimer = 8f;
  public float idleTime = 3f;
  public float idleChance = 2f;
  public float speed = 4.2f;
  public float wanderingSpeed = 1.2f;
  private bool swoopingDown = false;
  private bool swoopingUp = false;
  private bool currentDirectionIsRight = false;
  public GameObject followTarget;
  public Vector3 previousPosition;
  public Vector3 nextGroundedPosition;
  protected bool isIdle;
  public bool rotation;
  private bool interpolateUp;
  private Grabberbot.grabberStates currentState;
  private Rigidbody theRigidbody;

  private void Start()
  {
    this.previousPosition = this.transform.position;
    this.idleChance *= Random.Range(0.9f, 1.1f);
    this.airTimer += (float) Random.Range(-2, 2);
    this.StartCoroutine("airCounter");
    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 0.5f);
    this.theRigidbody = this.GetComponent<Rigidbody>();
  }

  private void Update()
  {
    if ((double) Time.timeSinceLevelLoad < 1.0)
      return;
    switch (this.currentState)
    {
      case Grabberbot.grabberStates.STATE_AIRBOURNE:
        break;
      case Grabberbot.grabberStates.STATE_SWOOPING_DOWN:
        if (this.swoopingDown)
        {
          Vector3 vector3 = new Vector3(this.transform.position.x + (float) Random.Range(-3, 3), PlatformerPlayerPlus.thePlayer.transform.position.y + 1.2f, this.previousPosition.z);
          this.nextGroundedPosition = vector3;
          this.followTarget.transform.position = vector3;
          this.swoopingDown = false;
        }
        iTween.MoveUpdate(this.gameObject, this.followTarget.transform.position, this.speed);
        if ((double) Vector3.Distance(this.transform.position, this.nextGroundedPosition) >= 2.5)
          break;
        this.currentState = Grabberbot.grabberStates.STATE_GROUNDED;
        this.StartCoroutine("airCounter");
        break;
      case Grabberbot.grabberStates.STATE_SWOOPING_UP:
        if (this.swoopingUp)
        {
          Vector3 vector3 = new Vector3(this.transform.position.x + (float) Random.Range(-10, 10), this.transform.position.y + 10f, this.previousPosition.z);
          this.followTarget.transform.position = vector3;
          this.theRigidbody.velocity = Vector3.zero;
          this.swoopingUp = false;
        }
        iTween.MoveUpdate(this.gameObject, this.followTarget.transform.position, this.speed);
        if ((double) Vector3.Distance(this.transform.position, this.followTarget.transform.position) >= 1.0)
          break;
        this.currentState = Grabberbot.grabberStates.STATE_AIRBOURNE;
        this.StartCoroutine("airCounter");
        break;
      case Grabberbot.grabberStates.STATE_GROUNDED:
        if ((double) Vector3.Distance(PlatformerPlayerPlus.thePlayer.transform.position, this.transform.position) < 2.0)
        {
          this.StopAllCoroutines();
          this.isIdle = false;
          this.currentState = Grabberbot.grabberStates.STATE_SWOOPING_UP;
          this.swoopingUp = true;
        }
        float num = this.theRigidbody.velocity.y;
        if (this.interpolateUp)
        {
          num += Time.deltaTime * 0.3f;
          if ((double) num > 0.25)
            this.interpolateUp = false;
        }
        else
        {
          num -= Time.deltaTime * 0.3f;
          if ((double) num < -0.25)
            this.interpolateUp = true;
        }
        if ((double) Random.Range(0, 300) < (double) this.idleChance && !this.isIdle)
        {
          this.isIdle = true;
          this.StartCoroutine("idleTimer");
          break;
        }
        if (this.isIdle)
        {
          this.theRigidbody.velocity = new Vector3(0.0f, num, 0.0f);
          break;
        }
        if ((double) Random.Range(0, 300) < (double) this.idleChance && !this.isIdle)
        {
          this.isIdle = true;
          this.StartCoroutine("idleTimer");
          break;
        }
        if ((double) Random.Range(0, 300) < (double) this.changeDirectionFrequency)
          this.flip();
        if (this.currentDirectionIsRight)
        {
          this.theRigidbody.velocity = new Vector3(this.wanderingSpeed, num, 0.0f);
          break;
        }
        this.theRigidbody.velocity = new Vector3(-this.wanderingSpeed, num, 0.0f);
        break;
    }
  }

  private IEnumerator idleTimer()
  {
    yield return (object) new WaitForSeconds(this.idleTime);
    this.isIdle = false;
  }

  private IEnumerator airCounter()
  {
    yield return (object) new WaitForSeconds(this.airTimer);
    if (this.currentState == Grabberbot.grabberStates.STATE_GROUNDED)
    {
      this.currentState = Grabberbot.grabberStates.STATE_SWOOPING_UP;
      this.swoopingUp = true;
    }
    if (this.currentState == Grabberbot.grabberStates.STATE_AIRBOURNE)
    {
      this.currentState = Grabberbot.grabberStates.STATE_SWOOPING_DOWN;
      this.swoopingDown = true;
    }
  }

  private void flip()
  {
    this.currentDirectionIsRight = !this.currentDirectionIsRight;
    Vector3 localScale = this.transform.localScale;
    localScale.x *= -1f;
    this.transform.localScale = localScale;
  }

  private enum grabberStates
  {
    STATE_AIRBOURNE,
    STATE_SWOOPING_UP,
    STATE_SWOOPING_DOWN,
    STATE_GROUNDED,
  }
}
