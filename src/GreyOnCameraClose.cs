/*
 * Tints and fades a scenery sprite according to the depth plane the player is on. Start sorts the
 * block into plane -1, 0 or 1 from its z position and records a base colour. It switches the
 * component off for good when there is nothing to do. Otherwise the init coroutines open a short
 * window. In it, Update darkens off-plane blocks, makes nearer blocks see-through while the player
 * is behind them, and in the dance scene resizes colliders with camera zoom. canPonchoShiftHere
 * separately writes a flag that every instance shares.
 */
using UnityEngine;
using System.Collections;

public class GreyOnCameraClose : MonoBehaviour
{
	/// <summary>
	/// Half-width of the proximity box in isPonchoClose; the box's half-height is 0.75 of this.
	/// </summary>
	private float radius = 3.4f;
	private float duration = 5.65f;

	public Color colorS;
	/// <summary>
	/// Its alpha is the target that NewFadeToTransparency lerps toward.
	/// </summary>
	public Color colorE;
	public float fadeDuration;
	/// <summary>
	/// Fade progress from 0 to 1; a step counts as done once it passes 0.99.
	/// </summary>
	public float t = 0;

	public bool isGoingToTransparency = false;
	public bool isInTransparencyList = false;

	/// <summary>
	/// Colour restored after a fade: fixed light grey for darkening blocks, otherwise the
	/// renderer's own starting colour.
	/// </summary>
	private Color colorStart;
	private Color colorEnd;
	private bool isTransparent = false;

	public bool printInfo = false;

	public bool shouldGoTransparent = false;
	public bool colourDarken = true;

	public bool blocksPoncho = false;
	public bool ponchoClose = false;
	public bool ponchoCloseFarLayer = false;

	private bool didChangeTrans = false;
	public bool largeItem = false;

	private float waitTime = 0.25f;
	private int updateCheckCount = 0;

	/// <summary>
	/// Static, so one value is shared by every block.
	/// </summary>
	private static bool canShift = false;

	/// <summary>
	/// Set while this block's fade to transparency is active, which stops dealWithTransparency from
	/// starting that fade again.
	/// </summary>
	public bool aBlockIsTransparent = false;

	private static GameManager gameManager;
	public SpriteRenderer theRenderer;

	public int blockLayer = 0;

	private bool isAlreadyDarkened = false;

	private Camera theCamera;

	public BoxCollider[] boxColliders;

	private bool colliderSmall = true;

	private int transCheckCount;

	void Start()
	{
		// Blocks whose Start runs more than 0.3 seconds after the level loads are switched off for
		// good.
		if (Time.timeSinceLevelLoad > 0.3f)
		{
			disableBlock = true;

			enabled = false;
			return;
		}

		if (GameManager.theGameManager.currentScene == 19)
		{
			isDanceScene = true;
		} else {
			isDanceScene = false;
		}

		if (isDanceScene)
		{
			boxColliders = GetComponents<BoxCollider>();
		}

		theRenderer = GetComponent<SpriteRenderer>();
		// Without a visible SpriteRenderer both effects are turned off, so neither colour path
		// runs against a missing or hidden renderer.
		if (!theRenderer || !theRenderer.enabled)
		{
		colourDarken = false;	
		shouldGoTransparent = false;
		}

		// In scene 4, blocks deeper than z -25 lose this component entirely.
		if (GameManager.theGameManager.currentScene == 4)
		{
			if (transform.position.z < -25)
			{
				Destroy(this);
				return;
			}
		}

		// Plane from depth: z 10 gives -1, z -20 gives 1, and anything within 7.7 of zero gives 0.
		if (transform.position.z > 7.7f)
		{
			blockLayer = -1;
		} else if (transform.position.z < -7.7f)
		{
			blockLayer = 1;
		} else
		{
			blockLayer = 0;
		}

		// Deep blocks are re-sorted by bands: z -140 gives 1, -120 gives 0, -100 gives -1. A block
		// at z -92 keeps plane 1 from the first test but still counts as far layer.
		if (transform.position.z < -135)
		{
			blockLayer = 1;
		} else if (transform.position.z < -115)
		{
			blockLayer = 0;
		} else if (transform.position.z < -95)
		{
			blockLayer = -1;
		}
		if (transform.position.z < -90)
		{
			isInFarLayer = true;
		}

		gameManager = GameManager.theGameManager;

		float r = 0.89f;

		colorStart.r = r;
		colorStart.g = r;
		colorStart.b = r;
		colorStart.a = 1f;

		// Darkening blocks start light grey at alpha 1; other blocks keep their own colour as the
		// one to restore.
		if (colourDarken)
		{
			theRenderer.color = colorStart;
		}else if (theRenderer)
		{
			colorStart = theRenderer.color;
		}

		

		// Exact float comparison: only blocks at z 40 get the wider radius, 3.4 × 1.5 = 5.1.
		if (transform.position.z == 40)
		{
			radius = radius * 1.5f;
		}
				
		gameObject.tag = "block";

		// Blocks that neither block the poncho nor carry any listed interactive component move to
		// physics layer 13.
		if (!blocksPoncho && !GetComponent<BrokenRobot>() && !GetComponent<Merchant>() && !GetComponent<Chest>() && !GetComponent<WanderingCharacter>()&& !GetComponent<PowercellScript>() && !GetComponent<KeyDoor>() && !GetComponent<Key>())
		{
			gameObject.layer = 13;
		}
		if (GameManager.theGameManager.currentScene == 19)
		{
			GameObject go = GameObject.Find("ForestCamera");
			theCamera = go.GetComponent<Camera>();
		}

		if (!shouldGoTransparent && !colourDarken && !isDanceScene)
		{
			enabled = false;
			disableBlock = true;
		}

		// A saved PlayerPrefs entry "objects.<name>" equal to "true" also disables the block for
		// good.
		if (PlayerPrefs.GetString("objects." + gameObject.name, "false") == "true") 
		{
			enabled = false;
			disableBlock = true;
		}
		StartCoroutine("init");
	}

	public static BlockManager m_blockManager = null;

	public void setCanShift(bool b)
	{
		canShift = b;
	}

	public bool getCanShift()
	{
		return canShift;
	}

	/// <summary>
	/// Once true, OnEnable disables the component again at once and OnDisable skips its tinting.
	/// </summary>
	private bool disableBlock = false;

	void OnEnable()
	{

		if (disableBlock)
		{
			enabled = false; 
			return;
		}

	}

	/// <summary>
	/// Runs whenever the component is disabled, including by initTwo. Off the player's plane the
	/// block turns dark red-grey and keeps its alpha. Back on the plane it returns to near-white at
	/// full alpha.
	/// </summary>
	void OnDisable()
	{
		if (disableBlock || !theRenderer)
		{
			return;
		}

		if (blockLayer != PlatformerPlayerPlus.currentPlane)
		{
			if (!isAlreadyDarkened)
			{
				Color c = new Color(0.4f, 0.3f, 0.3f, theRenderer.color.a);
				theRenderer.color = c;
				isAlreadyDarkened = true;
			}
		} else if (isAlreadyDarkened)
		{
			theRenderer.color = new Color(0.99f, 0.99f, 0.99f, 1);
			isAlreadyDarkened = false;
		}

	}

		/// <summary>
		/// Update does nothing for the first 0.2 seconds. initTwo disables the component 0.3
		/// seconds after that.
		/// </summary>
		IEnumerator init()
	{
		yield return new WaitForSeconds(0.2f);
		shouldUpdate = true;
		StartCoroutine("initTwo");
	}

	IEnumerator initTwo()
	{
		yield return new WaitForSeconds(0.3f);
		enabled = false;
		
	}

	/// <summary>
	/// Sets the shared flag true, then false if this poncho-blocking block overlaps the player's
	/// movement box at another z. With up true, only blocks 0 to 20 units higher in z are tested;
	/// with up false, only those 0 to 20 lower.
	/// </summary>
	public void canPonchoShiftHere(bool up)
	{
		canShift = true;
		PlatformerPlayerPlus ppp = PlatformerPlayerPlus.thePlayer;

		if (!blocksPoncho)
		{
			return;
		}

		if (transform.position.z - ppp.transform.position.z < 0)
		{
			if (up)
			{
				return;
			}
		} 
		if (transform.position.z - ppp.transform.position.z > 0)
		{
			if (!up)
			{
				return;
			}
		}

			
		if (transform.position.z - ppp.transform.position.z < -20)
		{
			if (!up)
			{
				return;
			}
		} 
		if (transform.position.z - ppp.transform.position.z > 20)
		{
			if (up)
			{
				return;
			}
		}

		float x = transform.position.x;
		float y = transform.position.y - 0.5f;

		// The 0.6 half-width grows on the side the player moves toward: x speed above 0.1 doubles
		// it and above 1.1 triples it. A large item or a fall faster than 10 doubles it again, so
		// moving right at 2 with largeItem gives 0.6 × 3 × 2 = 3.6.
		int multBxl = 1;
		int multBxr = 1;

		if (ppp.GetComponent<Rigidbody>().velocity.x != 0)
		{
			if (ppp.GetComponent<Rigidbody>().velocity.x > 0.1f)
			{
				multBxr = 2;
			}
			if (ppp.GetComponent<Rigidbody>().velocity.x < -0.1f)
			{
				multBxl = 2;
			}
			if (ppp.GetComponent<Rigidbody>().velocity.x > 1.1f)
			{
				multBxr = 3;
			}
			if (ppp.GetComponent<Rigidbody>().velocity.x < -1.1f)
			{
				multBxl = 3;
			}
		}

		if (largeItem || ppp.GetComponent<Rigidbody>().velocity.y < -10f)
		{
			multBxr *= 2;
			multBxl *= 2;
		}


		// The box spans -1 + multSy to 0 + multBy around a point 0.5 below the block. Rising past
		// 3.5 or 5.85 lifts the top by 0.5 or 2. Falling past -1.5, -2.65 or -9.65 lowers the
		// bottom by 0.6, 1.4 or 3.4.
		float multBy = 0f;
		float multSy = 0f;

		if (ppp.GetComponent<Rigidbody>().velocity.y != 0)
		{
			if (ppp.GetComponent<Rigidbody>().velocity.y > 3.5f)
			{
				multBy = 0.5f;
			}


			if (ppp.GetComponent<Rigidbody>().velocity.y < -1.5f)
			{
				multSy = -0.6f;
			}
			

			if (ppp.GetComponent<Rigidbody>().velocity.y > 5.85f)
			{
				multBy = 2f;
			}

			if (ppp.GetComponent<Rigidbody>().velocity.y < -2.65f)
			{
				multSy = -1.4f;
			}

			if (ppp.GetComponent<Rigidbody>().velocity.y < -9.65f)
			{
				multSy = -3.4f;
			}

		}


		
		if (x - ppp.transform.position.x >= -(0.6f * multBxl))
		{
			if (x - ppp.transform.position.x <= 0.6f * multBxr)
			{
				if (y - ppp.transform.position.y >= -1 + multSy)
				{
					if (y - ppp.transform.position.y <= 0 + multBy)
					{
						if (transform.position.z - ppp.transform.position.z != 0)
						{
							canShift = false;
							return;
						}
					}
				}
			}
		}

     
	}

	/// <summary>
	/// Visual check with simpler thresholds: paints the block black where it would block a shift,
	/// and white otherwise. It is also white when it cannot block or lies more than 23 units away
	/// in z.
	/// </summary>
	public void canPonchoShiftHereDebug()
	{
		PlatformerPlayerPlus ppp = PlatformerPlayerPlus.thePlayer;

		float x = transform.position.x;
		float y = transform.position.y - 0.5f;

		int multBxl = 1;
		int multBxr = 1;

		int multBy = 0;
		int multSy = 0;

		bool isBlocked = false;

		if (ppp.GetComponent<Rigidbody>().velocity.x != 0)
		{
			if (ppp.GetComponent<Rigidbody>().velocity.x > 0)
			{
				multBxr = 2;
			}
			if (ppp.GetComponent<Rigidbody>().velocity.x < 0)
			{
				multBxl = 2;
			}
		}

		if (ppp.GetComponent<Rigidbody>().velocity.y != 0)
		{
			if (ppp.GetComponent<Rigidbody>().velocity.y > 0.15f)
			{
				multBy = 1;
			}
				if (ppp.GetComponent<Rigidbody>().velocity.y < -0.15f)
			{
				multSy = -1;
			}
		}

		if (x - ppp.transform.position.x >= -0.6f * multBxl)
		{
			if (x - ppp.transform.position.x <= 0.6f * multBxr)
			{
				if (y - ppp.transform.position.y >= -1 + multSy)
				{
					if (y - ppp.transform.position.y <= 0 + multBy)
					{
						if (transform.position.z - ppp.transform.position.z != 0)
						{
							GetComponent<Renderer>().material.color = Color.black;
							isBlocked = true;
						}
					}
				}
			}
		}

		if (!isBlocked)
		{
			GetComponent<Renderer>().material.color = Color.white;
		}
		if (!shouldGoTransparent || !blocksPoncho)
		{
			GetComponent<Renderer>().material.color = Color.white;
		}
		if (transform.position.z - ppp.transform.position.z < -23f)
		{
 			GetComponent<Renderer>().material.color = Color.white;

		}

		if (transform.position.z - ppp.transform.position.z > 23f)
		{
			GetComponent<Renderer>().material.color = Color.white;

		}

	}

	/// <summary>
	/// False on the player's plane. Otherwise it tests a box of ±radius in x and ±0.75·radius in y
	/// around a point 1 below the block; the default radius gives ±3.4 by ±2.55.
	/// </summary>
	bool isPonchoClose()
	{
		if (blockLayer == PlatformerPlayerPlus.currentPlane)
		{
			return false;
		}
		
		PlatformerPlayerPlus ppp = PlatformerPlayerPlus.thePlayer;
		bool isClose = false;

		float x = transform.position.x;
		float y = transform.position.y - 1f;
	
		if (x - ppp.transform.position.x >= -radius)
		{
			if (x - ppp.transform.position.x <= radius)
			{
				if (y - ppp.transform.position.y >= -radius * 0.75f)
				{
					if (y - ppp.transform.position.y <= radius * 0.75f)
					{
						isClose = true;
					}
				}
			}
		}

		return isClose;
	}

	private bool shouldUpdate = false;
	private bool isDanceScene, isInFarLayer = false;

	/// <summary>
	/// Below a 1.5 field of view the colliders stretch to depth 90 and ponchoClose clears; at 1.5
	/// or more they shrink back to 0.2. colliderSmall makes each resize happen once per crossing.
	/// </summary>
	public void NewDance()
	{
		if (theCamera.fieldOfView < 1.5f && colliderSmall)
		{
			for (int i = 0; i < boxColliders.Length; i++)
			{
				boxColliders[i].size = new Vector3(1,1,90);
			}
			ponchoClose = false;
			colliderSmall = false;
			return;
		}

		if (!colliderSmall && theCamera.fieldOfView >= 1.5f)
		{
			colliderSmall = true;
			for (int i = 0; i < boxColliders.Length; i++)
			{
				boxColliders[i].size = new Vector3(1,1, 0.2f);
			}
		}

	}

	/// <summary>
	/// Transparency is considered only for blocks below the player's plane and not in plane 1, e.g.
	/// block -1 with the player on 0.
	/// </summary>
	public void Update()
	{
		if (!shouldUpdate)
		{
			return;
		}

		if (isDanceScene)
		{
			NewDance();
		}

		if (colourDarken)
		{
			colourDarkening();
		}

		if (!shouldGoTransparent)
		{
			return;
		}

		if (blockLayer == 1)
		{
			return;
		}

		if (blockLayer >= PlatformerPlayerPlus.currentPlane)
		{
			return;
		}

		dealWithTransparency();


	}


	/// <summary>
	/// Hands each fade to BlockManager.AddTransparency with a target colour and direction, using
	/// Color.clear for far-layer closeness. It skips all of this during a rapid shift.
	/// </summary>
	private void NewdealWithTransparency()
	{

		if (PlatformerPlayerPlus.thePlayer.rapidShift)
		{
			return;
		}

		if (!isTransparent && PlatformerPlayerPlus.isBehindSomething && !aBlockIsTransparent)
		{

			if (ponchoClose && !ponchoCloseFarLayer)
			{
				BlockManager.AddTransparency(this, this.colorStart, duration, true);
				isTransparent = true;
			} else if (ponchoCloseFarLayer)
			{
				BlockManager.AddTransparency(this, Color.clear, duration, true);
				isTransparent = true;
			}

		} else if (isTransparent && !ponchoClose)
		{

			BlockManager.AddTransparency(this, colorStart, duration, false);
			isTransparent = false;

		} else if (!PlatformerPlayerPlus.isBehindSomething && isTransparent)
		{
			BlockManager.AddTransparency(this, colorStart, duration, false);
			isTransparent = false;
		}

	}

	/// <summary>
	/// One frame of a queued fade: adds deltaTime / fadeDuration to t and lerps alpha toward
	/// colorE.a, returning true past 0.99. If the conditions no longer fit the direction, it queues
	/// the opposite fade and returns false. At 60 frames a second with fadeDuration 0.5, it ends
	/// after about 30 frames.
	/// </summary>
	public bool NewFadeToTransparency()
	{
		Color c = colorS;
		didChangeTrans = true;


		if (isGoingToTransparency)
		{
			if (c.a > 0f)
			{
				c.a = 0.55f;
			}
			t = Mathf.Clamp01(t + Time.deltaTime / fadeDuration);

		
			if (PlatformerPlayerPlus.thePlayer.isPlaneJumping || !ponchoClose || !PlatformerPlayerPlus.isBehindSomething || (PlatformerPlayerPlus.currentPlane == blockLayer && transform.position.z != 40))
			{
				isTransparent = false;
				BlockManager.AddTransparency(this, colorStart, duration, false);
				return false;
			}

			if (colorS == Color.clear && !ponchoCloseFarLayer && ponchoClose)
			{
				isTransparent = false;
				BlockManager.AddTransparency(this, colorStart, duration, true);
				return false;
			}

		


			float cc = Mathf.Lerp(theRenderer.color.a, colorE.a, t);
			Color newColor = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, cc);

			theRenderer.color = newColor;

			if (t > 0.99)
			{
				isTransparent = true;
				aBlockIsTransparent = true;
				return true;
			}

		} else
		{ 
			if (c.a > 0f)
			{
				c.a = 0.55f;
			}
			t = Mathf.Clamp01(t + Time.deltaTime / fadeDuration);


			if (ponchoClose && PlatformerPlayerPlus.isBehindSomething && !PlatformerPlayerPlus.thePlayer.isPlaneJumping)
			{
				if (PlatformerPlayerPlus.currentPlane != blockLayer || transform.position.z == 40)
				{
						if (ponchoCloseFarLayer)
						{
							BlockManager.AddTransparency(this, Color.clear, duration, true);
							isTransparent = true;
							return false;
						}
					BlockManager.AddTransparency(this, colorStart, duration, true);
					isTransparent = true;
					return false;
				}
			}
			

			float cc = Mathf.Lerp(theRenderer.color.a, colorE.a, t);
			Color newColor = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, cc);

			theRenderer.color = newColor;

			if (t > 0.99)
			{
				isTransparent = false;
				aBlockIsTransparent = false;
				return true;
			}
		}

		return false;

	}

	/// <summary>
	/// Darkens blocks off the player's plane and restores near-white on it. Far-layer and near
	/// blocks are darkened whenever the player is in the other region. isAlreadyDarkened keeps the
	/// colour from being rewritten every frame.
	/// </summary>
	public void colourDarkening()
	{

		if (isInFarLayer)
		{
			if (PlatformerPlayerPlus.isInFarLayer)
			{
			
				if (blockLayer != PlatformerPlayerPlus.currentPlane)
				{
					if (!isAlreadyDarkened)
					{
						Color c = new Color(0.4f, 0.3f, 0.3f, theRenderer.color.a);
						theRenderer.color = c;
						isAlreadyDarkened = true;
					}
				} else if (isAlreadyDarkened)
				{
					isAlreadyDarkened = false;
					Color c = new Color(0.99f, 0.99f, 0.99f, theRenderer.color.a);

					theRenderer.color = c;
				}
			} else if (!isAlreadyDarkened)
			{
				Color c = new Color(0.4f, 0.3f, 0.3f, theRenderer.color.a);
				theRenderer.color = c;
				isAlreadyDarkened = true;
			}

		}

		if (!isInFarLayer)
		{
			if (!PlatformerPlayerPlus.isInFarLayer)
			{

				if (blockLayer != PlatformerPlayerPlus.currentPlane)
				{
					if (!isAlreadyDarkened)
					{
						Color c = new Color(0.4f, 0.3f, 0.3f, theRenderer.color.a);
						theRenderer.color = c;
						isAlreadyDarkened = true;
					}
				}
				else if (isAlreadyDarkened)
				{
					isAlreadyDarkened = false;
			
					Color c = new Color(0.99f, 0.99f, 0.99f, theRenderer.color.a);

						theRenderer.color = c;
				}
			}
			else if (!isAlreadyDarkened)
			{
				Color c = new Color(0.4f, 0.3f, 0.3f, theRenderer.color.a);
				theRenderer.color = c;
				isAlreadyDarkened = true;
			}

		}

		// On every fourth call, a block on the player's plane whose transparency changed gets
		// alpha 1 back.
		if (transCheckCount < 3)
		{
			transCheckCount++;
		} else
		{
			transCheckCount = 0;
			if (didChangeTrans && blockLayer == PlatformerPlayerPlus.currentPlane)
			{
				theRenderer.color = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, 1f);
				didChangeTrans = false;
			}
		}
	}

	/// <summary>
	/// Fades in once when the player is behind something with the poncho close. Fades out when the
	/// poncho moves away or the player is no longer behind something.
	/// </summary>
	private void dealWithTransparency()
	{
		if (!isTransparent && PlatformerPlayerPlus.isBehindSomething && !aBlockIsTransparent)
		{
			if (ponchoClose && !ponchoCloseFarLayer)
			{
				FadeToTransparency(true);
				isTransparent = true;
			}
			else if (ponchoCloseFarLayer)
			{
				FadeToTransparency(true);
				isTransparent = true;
			}

		} else if (isTransparent && !ponchoClose)
		{
			isTransparent = false;
			FadeToTransparency(false);
		} else if (!PlatformerPlayerPlus.isBehindSomething && isTransparent)
		{
			isTransparent = false;
			FadeToTransparency(false);
		}

	}

	/// <summary>
	/// Applies the fade at once: alpha 0.55 going transparent and 1 returning, keeping the RGB
	/// tint.
	/// </summary>
	private void FadeToTransparency(bool isGoingToTransparency)
	{
		didChangeTrans = true;
		if (isGoingToTransparency)
		{
			theRenderer.color = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, 0.55f);
			isTransparent = true;
			aBlockIsTransparent = true;
		} else
		{
			theRenderer.color = new Color(theRenderer.color.r, theRenderer.color.g, theRenderer.color.b, 1);
			isTransparent = false;
			aBlockIsTransparent = false;
		}
	}
}
