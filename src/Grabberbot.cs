/*
 * Runs a grabber robot through a four-state cycle: airborne, swooping down to land near the
 * player's height, wandering on the ground, and swooping back up. The airCounter coroutine moves
 * airborne to swooping down and grounded to swooping up after airTimer seconds, and each finished
 * swoop restarts it. Swoops tween the object toward followTarget, which is repositioned at the
 * start of each swoop. On the ground the rigidbody velocity is set directly.
 */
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
  /// <summary>
  /// Defaults to the first enum value, STATE_AIRBOURNE, so the robot waits out one airTimer before
  /// its first descent.
  /// </summary>
  private Grabberbot.grabberStates currentState;
  private Rigidbody theRigidbody;

  private void Start()
  {
    this.previousPosition = this.transform.position;
    this.idleChance *= Random.Range(0.9f, 1.1f);
    // Integer Random.Range(-2, 2) yields -2 to 1, so the default 8-second timer becomes 6 to 9
    // seconds.
    this.airTimer += Random.Range(-2, 2);
    this.StartCoroutine("airCounter");
    this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 0.5f);
    this.theRigidbody = this.GetComponent<Rigidbody>();
  }

  private void Update()
  {
    if (Time.timeSinceLevelLoad < 1f)
      return;
    switch (this.currentState)
    {
      case Grabberbot.grabberStates.STATE_AIRBOURNE:
        break;
      case Grabberbot.grabberStates.STATE_SWOOPING_DOWN:
        if (this.swoopingDown)
        {
          // The landing point is up to 3 units left or 2 right, 1.2 above the player's height, and
          // on the z recorded in Start.
          Vector3 landingPosition = new Vector3(this.transform.position.x + Random.Range(-3, 3), PlatformerPlayerPlus.thePlayer.transform.position.y + 1.2f, this.previousPosition.z);
          this.nextGroundedPosition = landingPosition;
          this.followTarget.transform.position = landingPosition;
          this.swoopingDown = false;
        }
        iTween.MoveUpdate(this.gameObject, this.followTarget.transform.position, this.speed);
        // Landing counts once the robot is within 2.5 units of the target, and the grounded phase
        // then gets a fresh airTimer.
        if (Vector3.Distance(this.transform.position, this.nextGroundedPosition) >= 2.5f)
          break;
        this.currentState = Grabberbot.grabberStates.STATE_GROUNDED;
        this.StartCoroutine("airCounter");
        break;
      case Grabberbot.grabberStates.STATE_SWOOPING_UP:
        if (this.swoopingUp)
        {
          // The target is 10 units up with an x offset of -10 to 9. Velocity is cleared so that
          // grounded wandering speed is not carried into the swoop.
          this.followTarget.transform.position = new Vector3(this.transform.position.x + Random.Range(-10, 10), this.transform.position.y + 10f, this.previousPosition.z);
          this.theRigidbody.velocity = Vector3.zero;
          this.swoopingUp = false;
        }
        iTween.MoveUpdate(this.gameObject, this.followTarget.transform.position, this.speed);
        if (Vector3.Distance(this.transform.position, this.followTarget.transform.position) >= 1f)
          break;
        this.currentState = Grabberbot.grabberStates.STATE_AIRBOURNE;
        this.StartCoroutine("airCounter");
        break;
      case Grabberbot.grabberStates.STATE_GROUNDED:
        // A player within 2 units cancels the idle and air timers and sends the robot up at once.
        // The rest of this case still runs this frame.
        if (Vector3.Distance(PlatformerPlayerPlus.thePlayer.transform.position, this.transform.position) < 2f)
        {
          this.StopAllCoroutines();
          this.isIdle = false;
          this.currentState = Grabberbot.grabberStates.STATE_SWOOPING_UP;
          this.swoopingUp = true;
        }
        // The vertical velocity drifts by 0.3 per second and turns around past ±0.25, giving a
        // gentle bob.
        float verticalSpeed = this.theRigidbody.velocity.y;
        if (this.interpolateUp)
        {
          verticalSpeed += Time.deltaTime * 0.3f;
          if (verticalSpeed > 0.25f)
            this.interpolateUp = false;
        }
        else
        {
          verticalSpeed -= Time.deltaTime * 0.3f;
          if (verticalSpeed < -0.25f)
            this.interpolateUp = true;
        }
        // Random.Range(0, 300) gives 0 to 299. With idleChance near 2 (scaled by 0.9 to 1.1 in
        // Start), two or three values pass, about 2 or 3 in 300 per frame.
        if (Random.Range(0, 300) < this.idleChance && !this.isIdle)
        {
          this.isIdle = true;
          this.StartCoroutine("idleTimer");
          break;
        }
        if (this.isIdle)
        {
          this.theRigidbody.velocity = new Vector3(0.0f, verticalSpeed, 0.0f);
          break;
        }
        if (Random.Range(0, 300) < this.idleChance && !this.isIdle)
        {
          this.isIdle = true;
          this.StartCoroutine("idleTimer");
          break;
        }
        // With the default frequency of 1, only a roll of 0 flips, a 1 in 300 chance per frame.
        if (Random.Range(0, 300) < this.changeDirectionFrequency)
          this.flip();
        if (this.currentDirectionIsRight)
        {
          this.theRigidbody.velocity = new Vector3(this.wanderingSpeed, verticalSpeed, 0.0f);
          break;
        }
        this.theRigidbody.velocity = new Vector3(-this.wanderingSpeed, verticalSpeed, 0.0f);
        break;
    }
  }

  private IEnumerator idleTimer()
  {
    yield return new WaitForSeconds(this.idleTime);
    this.isIdle = false;
  }

  /// <summary>
  /// At most one branch fires per expiry, because the grounded branch sets a swooping state rather
  /// than airborne.
  /// </summary>
  private IEnumerator airCounter()
  {
    yield return new WaitForSeconds(this.airTimer);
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
