/*
 * Declares the achievement identifiers as a nested enum, plus a static unlockAchievement method
 * that callers pass one of them to.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}

	public enum achievementsList { KEEP_HEART, GIVE_HEART, FIX_ALL_BROKEN_BOTS, TELEPORTER_ONE, TELEPORTER_TWO, TELEPORTER_THREE, TELEPORTER_FOUR, 
		TELEPORTER_FIVE, TELEPORTER_SIX, TELEPORTER_SEVEN, TELEPORTER_EIGHT, CASSAROLE, SMASH_CHEST, fIX_CHEST, COLLECT_ALL};

	public static void unlockAchievement(achievementsList trophy)
	{
	}
}
