/*
 * Makes a sprite wander at random around where it is. Start and Update pick a random point near
 * the current position, push it back inside fixed bounds, move the shared followTarget object
 * there, and tween this object toward it with iTween. The shouldUpdatePosition flag is cleared
 * when a move starts and set again by updatePosition after positionUpdateChance seconds, so moves
 * happen at most once per delay. The isIdle flag, set when the sprite is off screen or on a random
 * roll, halts Update until idleTimer clears it. Fish also get a random tint and flip horizontally
 * to face each move.
 */
using UnityEngine;
using System.Collections;

public class FlyingCharacter : MonoBehaviour {


    public Vector3 previousPosition;
    public GameObject followTarget;
    protected bool isIdle;
    public bool rotation;
    public bool isFish;
    private bool currentDirectionIsLeft;

	private Animator anim;


	private SpriteRenderer theRenderer;
	protected bool shouldUpdatePosition=true;
	public float idleTime=3.0f;
	public float idleChance=2.0f;
	public float speed=2.2f;
	public float positionUpdateChance=2.0f;

	public float flightRadius=2.5f;

	/// <summary>
	/// Static, so shared by all instances; each fish that starts adds 0.01, so later fish wait
	/// slightly longer in fishWait before tinting.
	/// </summary>
	static float fishTime = 0.01f;


	// Use this for initialization
	protected void Start () {
		anim=(GetComponent ("Animator")) as Animator;



		previousPosition=transform.position;
		// Scales idleChance by a random factor between 0.9 and 1.1, so instances do not all idle
		// at the same rate.
		idleChance*=Random.Range(0.90f,1.1f);
		theRenderer=(GetComponent ("SpriteRenderer")) as SpriteRenderer;

		if(isFish){

			StartCoroutine("fishWait");
			fishTime+=0.01f;
		}



		// The z offset range is four times the x and y range; with flightRadius 2.5, x and y move
		// within ±2.5 and z within ±10.
		Vector3 tempPos=new Vector3(transform.position.x+Random.Range(-flightRadius,flightRadius),transform.position.y+Random.Range(-flightRadius,flightRadius),transform.position.z+Random.Range(-flightRadius*4.0f,flightRadius*4.0f));

		// Shifts back by 50 rather than clamping to the bound, so x = 260 becomes 210.
		if (tempPos.x > 250) {
			tempPos=new Vector3(tempPos.x-50f,tempPos.y,tempPos.z);
			
		}
		
		if (tempPos.x < -150) {
			tempPos=new Vector3(tempPos.x+50f,tempPos.y,tempPos.z);
			
		}
		
		
		
		
		if (tempPos.y < 2) {
			
			// Integer Random.Range excludes its maximum, so Random.Range(1,2) is always 1 and y
			// becomes 3.
			tempPos=new Vector3(tempPos.x,2+Random.Range(1,2),tempPos.z);
			
		}
		
		
		if (tempPos.y > 6.6f && isFish) {
			
			tempPos=new Vector3(tempPos.x,tempPos.y-Random.Range(1,2),tempPos.z);
			
		}
		
		if (tempPos.y > 9.9f && !isFish) {
			
			tempPos=new Vector3(tempPos.x,tempPos.y-Random.Range(1,2),tempPos.z);
			
		}
		
		if (tempPos.z < -180) {
			tempPos=new Vector3(tempPos.x,tempPos.y,tempPos.z+30);
			
		}
		if (tempPos.z>120) {
			tempPos=new Vector3(tempPos.x,tempPos.y,tempPos.z-30f);
			
		}
		
		
		
		followTarget.transform.position=tempPos;
		
	}
	
	// Update is called once per frame
	protected void Update () {


		if (isIdle == true) {
			return;
				}

		// Off-screen sprites go idle, and idleTimer then waits four times idleTime.
		if (theRenderer.isVisible == false) {
			isIdle=true;
			StartCoroutine("idleTimer");
			return;

		}		
		
		// Integer Random.Range(0,300) returns 0 to 299; with idleChance 2.1 the values 0, 1 and 2
		// pass, so the sprite idles about 3 frames in 300.
		if (Random.Range(0, 300) < idleChance && !isIdle) {
			isIdle = true;
			StartCoroutine("idleTimer");



			if(isFish==false){anim.SetBool("isFlying",false);}
			
			return;
		}


		if (shouldUpdatePosition) {



			Vector3 tempPos=new Vector3(transform.position.x+Random.Range(-flightRadius,flightRadius),transform.position.y+Random.Range(-flightRadius,flightRadius),transform.position.z+Random.Range(-flightRadius*4.0f,flightRadius*4.0f));

			if (tempPos.x > 250) {
				tempPos=new Vector3(tempPos.x-50f,tempPos.y,tempPos.z);
				
			}
			
			if (tempPos.x < -150) {
				tempPos=new Vector3(tempPos.x+50f,tempPos.y,tempPos.z);
				
			}
			
			
			
			
			if (tempPos.y < 2) {
				
				tempPos=new Vector3(tempPos.x,2+Random.Range(1,2),tempPos.z);
				
			}
			
			
			if (tempPos.y > 5.6f && isFish) {
				
				tempPos=new Vector3(tempPos.x,tempPos.y-Random.Range(1,2),tempPos.z);
				
			}
			
			if (tempPos.y > 9.9f && !isFish) {
				
				tempPos=new Vector3(tempPos.x,tempPos.y-Random.Range(1,2),tempPos.z);
				
			}
			
			if (tempPos.z < -180) {
				tempPos=new Vector3(tempPos.x,tempPos.y,tempPos.z+30);
				
			}
			if (tempPos.z>120) {
				tempPos=new Vector3(tempPos.x,tempPos.y,tempPos.z-30f);
				
			}




			// Fish targets below z = -60 are snapped forward to -40.
			if (isFish && tempPos.z<-60) {

				tempPos=new Vector3(tempPos.x,tempPos.y,-40);

			}
			


			
			followTarget.transform.position=tempPos;



			// The tween below lasts speed*2 seconds, and it may outlast or fall short of the
			// update delay.
			StartCoroutine(updatePosition(positionUpdateChance));
			shouldUpdatePosition=false;
			iTween.MoveTo(this.gameObject,followTarget.transform.position,speed*2.0f);


			if(isFish){

			// currentDirectionIsLeft makes the scale change only when the direction reverses;
			// setting ±1 also replaces any other scale on the object.
			if (followTarget.transform.position.x < transform.position.x && currentDirectionIsLeft==false) {

				transform.localScale=new Vector3(-1, 1, 1);
				currentDirectionIsLeft=true;

			}else if(followTarget.transform.position.x > transform.position.x && currentDirectionIsLeft){

				transform.localScale=new Vector3(1, 1, 1);
				currentDirectionIsLeft=false;
			}}


			if(rotation){

				// Atan2 gives the target's direction in degrees; subtracting 90 turns the sprite's
				// up axis toward it, so a target straight right gives -90.
				float angle = (Mathf.Atan2(followTarget.transform.position.y - transform.position.y, followTarget.transform.position.x - transform.position.x)*(180)/Mathf.PI);
				
				transform.rotation=Quaternion.AngleAxis(angle-90, Vector3.forward);
				
				
				
			}










		}
		

	}


	IEnumerator fishWait(){

		yield return new WaitForSeconds (fishTime);

		if (isFish) {

						// Returns 0 to 6; 0 and 5 fall through to the default tint.
						int x = Random.Range (0, 7);


						switch (x) {

						case 1: 
			
								theRenderer.color = new Color (1, 0.30f, 0.30f);
								break;


						case 2: 
			
								theRenderer.color = new Color (0.30f, 0.30f, 1);
					break;


						case 3: 
			
								theRenderer.color = new Color (0.30f, 1, 0.30f);
					break;

						case 4: 
			
								theRenderer.color = new Color (0.10f, 1, 0.10f);
					break;

						case 6: 
				
								theRenderer.color = new Color (1f, 1f, 1f);
					break;

						default: 

						
							theRenderer.color = new Color (1, 0.60f, 0.60f);
					break;

			}
				}

	}


	
	protected virtual IEnumerator updatePosition(float delay){
		
		yield return new WaitForSeconds (delay);
		
		previousPosition=followTarget.transform.position;
		
		
		shouldUpdatePosition=true;
		
		
	}



	protected IEnumerator idleTimer(){

		// Visibility is checked only once, when the timer starts.
		if (theRenderer.isVisible) {

			yield return new WaitForSeconds (idleTime);
						}else{
			yield return new WaitForSeconds (idleTime*4.0f);
				}

		isIdle = false;
		if(isFish==false){anim.SetBool("isFlying",true);}
						
	}







}
