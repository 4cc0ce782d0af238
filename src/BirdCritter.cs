using UnityEngine;
using System.Collections;

public class BirdCritter : MonoBehaviour
{
  private float swoopingSpeed = -10f;
  private float flyingXSpeed = 10f;
  private float flyingZSpeed = 10f;
  private float maxHeight = 10f;
  private float idleTime = 9f;
  private float idleTimer;
  private bool isIdle = true;
  private bool flyingStarted;
  private Vector3 newPosition;
  private Rigidbody theRigidbody;

  private void Start()
  {
    this.idleTime = (float) Random.Range(2, 5);
    this.theRigidbody = this.GetComponent<Rigidbody>();
  }

  private void Update()
  {
    if (this.isIdle)
    {
      this.idleTimer += Time.deltaTime;
      if ((double) this.idleTimer <= (double) this.idleTime)
        return;
      this.isIdle = false;
      this.idleTimer = 0.0f;
      this.swoopingSpeed = -10f;
      this.flyingStarted = false;
      this.idleTime = (float) Random.Range(2, 5);
    }
    else
    {
      this.swoopingSpeed += 2.25f * Time.deltaTime;
      if (!this.flyingStarted)
      {
        this.flyingStarted = true;
        int num = Random.Range(0, 5);
        this.flyingXSpeed = num <= 2 ? (float) Random.Range(-4, -7) : (float) Random.Range(4, 7);
        num = Random.Range(0, 5);
        this.flyingZSpeed = num <= 2 ? (float) Random.Range(40, 50) : (float) Random.Range(-40, -50);
        if ((double) this.theRigidbody.position.x > 80.0)
          this.flyingXSpeed = (float) Random.Range(-5, -10);
        if ((double) this.theRigidbody.position.x < -80.0)
          this.flyingXSpeed = (float) Random.Range(5, 10);
        if ((double) this.theRigidbody.position.z > 150.0)
          this.flyingZSpeed = (float) Random.Range(-30, -40);
        if ((double) this.theRigidbody.position.z < -150.0)
          this.flyingZSpeed = (float) Random.Range(30, 40);
      }
      Vector3 vector3 = new Vector3(this.theRigidbody.position.x + this.flyingXSpeed * Time.deltaTime, this.theRigidbody.position.y + this.swoopingSpeed * Time.deltaTime, this.theRigidbody.position.z + this.flyingZSpeed * Time.deltaTime);
      this.theRigidbody.MovePosition(vector3);
      if ((double) this.theRigidbody.position.x > 85.0 && (double) this.flyingXSpeed > 0.0)
        this.flyingXSpeed = -this.flyingXSpeed;
      if ((double) this.theRigidbody.position.x < -85.0 && (double) this.flyingXSpeed < 0.0)
        this.flyingXSpeed = -this.flyingXSpeed;
      if ((double) this.theRigidbody.position.z < -160.0 && (double) this.flyingZSpeed < 0.0)
        this.flyingZSpeed = -this.flyingZSpeed;
      if ((double) this.theRigidbody.position.z > 160.0 && (double) this.flyingZSpeed > 0.0)
        this.flyingZSpeed = -this.flyingZSpeed;
      if ((double) this.theRigidbody.position.y <= 24.0 || (double) this.swoopingSpeed <= 0.0)
        return;
      this.isIdle = true;
    }
  }

  private IEnumerator fly()
  {
    this.newPosition = new Vector3(this.theRigidbody.position.x + (float) Random.Range(-14, 14), this.theRigidbody.position.y, this.theRigidbody.position.z + (float) Random.Range(-50, 50));
    float x = this.theRigidbody.position.x;
    float z = this.theRigidbody.position.z;
    float i = 0.0f;
    while ((double) i < 1.0)
    {
      float newX = Mathf.Lerp(x, this.newPosition.x, i);
      float newZ = Mathf.Lerp(z, this.newPosition.z, i);
      this.theRigidbody.position = new Vector3(newX, this.theRigidbody.position.y, newZ);
      yield return (object) null;
      i += Time.deltaTime;
    }
    this.isIdle = true;
    this.flyingStarted = false;
  }
}
