/*
 * A blueprint that glides toward the chest, then bobs in place, and is picked up when the player
 * comes near while it is on screen. Pickup unlocks an ability or sets a saved flag by type, saves
 * the inventory, removes the light beam, shows a message in the current language and destroys the
 * object 1.6 seconds later. The scene objects it needs are found by type and kept in static fields
 * shared by all blueprints.
 */
using UnityEngine;
using System.Collections;

public class BlueprintCollectable : MonoBehaviour
{
    public float 				speed = 1.0f;

	public enum blueprintTypes
	{
		TYPE_FIX,
		TYPE_SMASH,
		TYPE_WATER
			
	}
    public blueprintTypes       type;

    public GameObject           message;
    public GameObject           messageFrench;
    public GameObject           messageGerman;
    public GameObject           messageItalian;
    public GameObject           messageSpanish;
    public GameObject           messageDutch;
    public GameObject           messagePortuguese;

    /// <summary>
    /// Static, so one lookup serves every blueprint; Update repeats the lookup when null, which
    /// also catches objects destroyed by a scene change, since Unity's null comparison treats them
    /// as null.
    /// </summary>
    private static PlatformerPlayerPlus player;
    private static InventoryManager inventory;
    private static MusicManager music;
    private static GameManager gameManager;
    private static Chest theChest;


    private Vector3             thePosition;
    private bool				shouldInterpolate;
    /// <summary>
    /// Set on pickup so the 1.6 second wait before destruction cannot trigger a second collection.
    /// </summary>
    private bool 				collected;
    private Animator anim;
    	
	void Start ()
	{
		if (player == null)
		{
			player = FindObjectOfType(typeof(PlatformerPlayerPlus)) as PlatformerPlayerPlus;
		}	

		if (inventory == null)
		{
			inventory = FindObjectOfType(typeof(InventoryManager)) as InventoryManager;
		}
		if (music == null)
		{
			music = FindObjectOfType(typeof(MusicManager)) as MusicManager;
		}
        if (theChest == null)
        {
            theChest = FindObjectOfType(typeof(Chest)) as Chest;
        }
        if (gameManager == null)
        {
            gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        }
        

        // The target is 1 above and 1 further in z than the chest; iTween moves there over 13
        // seconds.
        thePosition = new Vector3 (theChest.transform.position.x, theChest.transform.position.y + 1, theChest.transform.position.z + 1);
        iTween.MoveTo(this.gameObject, thePosition, 13.0f);
       
        anim = GetComponent<Animator>();
    }
	
	void Update ()
	{
        if (player == null)
        {
            player = FindObjectOfType(typeof(PlatformerPlayerPlus)) as PlatformerPlayerPlus;
        }

        if (inventory == null)
        {
            inventory = FindObjectOfType(typeof(InventoryManager)) as InventoryManager;
        }
        if (music == null)
        {
            music = FindObjectOfType(typeof(MusicManager)) as MusicManager;
        }
        if (theChest == null)
        {
            theChest = FindObjectOfType(typeof(Chest)) as Chest;
        }
        if (gameManager == null)
        {
            gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        }


        if (GetComponent<Renderer>().isVisible && !collected)
        {
            updateCollision();
        }

        // Unity's Vector3 equality has a tiny tolerance, so this fires once the tween arrives;
        // from then on the bobbing runs every frame.
        if (transform.position == thePosition)
        {
            shouldInterpolate = true;
        }

        if (shouldInterpolate)
        {
            float yOffset = transform.position.y;

            // Bobs around the target height, e.g. with speed 1 the y swings between 1 below and 1
            // above thePosition.y.
            yOffset = thePosition.y + Mathf.Sin(Time.time) * speed;

            Vector3 newPos = new Vector3(transform.position.x, yOffset, transform.position.z);

            transform.position = newPos;
        }
    }

    /// <summary>
    /// Box test against the player, inclusive: within 0.5 in x, 0.8 in y and 6 in z.
    /// </summary>
    private void updateCollision()
    {
        if (transform.position.x - player.transform.position.x >= -0.5f)
        {
            if (transform.position.x - player.transform.position.x <= 0.5f)
            {
                if (transform.position.y - player.transform.position.y >= -0.8f)
                {
                    if (transform.position.y - player.transform.position.y <= 0.8f)
                    {
                        if (transform.position.z - player.transform.position.z >= -6.0f)
                        {
                            if (transform.position.z - player.transform.position.z <= 6.0f)
                            {
                                collect();
                                anim.SetBool("folding", true);
                                collected = true;
                            }
                        }
                    }
                }
            }
        }
    }

    private void collect()
    {
        gameManager.shouldSlowMo = true;
        music.playCollectionSoundEffect("BLUEPRINT", 1.0f);
        switch (type)
        {
            case blueprintTypes.TYPE_FIX:
                inventory.fixingUnlocked = true;
                break;
            case blueprintTypes.TYPE_SMASH:
                inventory.smashUnlocked = true;
                break;
			case blueprintTypes.TYPE_WATER:
                // The water type sets a saved flag instead of an inventory unlock.
                PlayerPrefs.SetInt("labChestOpened", 1);
				break;
        }
        inventory.saveData();

        LightBeam theBeam = FindObjectOfType(typeof(LightBeam)) as LightBeam;
        theBeam.removeLightBeam();

              // A language without a case here shows no message.
              switch (GUIManager.theGuiManager.currentLanguage)
              {
                  case GUIManager.Languages.ENGLISH:
                      Instantiate(message);
                      break;
                  case GUIManager.Languages.FRENCH:
                      Instantiate(messageFrench);
                      break;
                  case GUIManager.Languages.GERMAN:
                      Instantiate(messageGerman);
                      break;
                  case GUIManager.Languages.ITALIAN:
                      Instantiate(messageItalian);
                      break;
                  case GUIManager.Languages.SPANISH:
                      Instantiate(messageSpanish);
                      break;
                  case GUIManager.Languages.DUTCH:
                      Instantiate(messageDutch);
                      break;
                  case GUIManager.Languages.PORTUGEUSE:
                      Instantiate(messagePortuguese);
                      break;
              }

        PlayerPrefs.SetInt(theChest.name, 1);
        MusicManager.theMusicManager.StartCoroutine(MusicManager.theMusicManager.fadeMusicInEnum());
        StartCoroutine("destroyWait");
    }

    /// <summary>
    /// Gives the folding animation started in updateCollision 1.6 seconds before the object is
    /// removed.
    /// </summary>
    IEnumerator destroyWait()
    {
        yield return new WaitForSeconds(1.6f);

        Destroy(gameObject);
    }
}
