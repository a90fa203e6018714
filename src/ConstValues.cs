/*
 * Holds shared tuning values as static fields: sound volumes, fever point limits, monster speed
 * tiers and a color damage value, plus direction and attribute enums. The fields are static but
 * not const, so any script can change them at runtime.
 */
using UnityEngine;

public class ConstValues : MonoBehaviour
{
    //SoundConfing
    public static float SOUND_HIT_LESS_VOLUME = 0.3f;
    public static float SOUND_HIT_VOLUME = 0.8f;
    public static float SOUND_DEAD_VOLUME = 0.75f;
    public static float SOUND_ROTATION_VOLUME = 0.7f;
    public static float SOUND_BGM_VOLUME = 0.4f;
    public static float SOUND_SHOT_VOLUME = 0.4f;
    public static float SOUND_GET_ITEM_VOLUME = 0.6f;
    public static float SOUND_SCENARIO_SE = 0.3f;

	public enum DIRECTION
	{
		UP = 0,
		STRAIGHT,
		DOWN
	}

	// Fever ------------------------------------------------
	public static float FEVER_POINT_MAX = 100f;
	public static float FEVER_POINT_BLOCK = 5f;

	// Attribute ---------------------------------------------
	public enum ATTRIBUTE
	{
		NONE = 0,
		RED = 1,
		BLUE= 2,
		GREEN = 3,
		YELLOW = 4,
		PURPLE = 5
	}
	
	/// <summary>
	/// Indexed by the integer value of ATTRIBUTE, so RED = 1 gives Color.red and PURPLE = 5 gives
	/// magenta; a new attribute needs an entry at the matching index or the lookup goes out of
	/// range.
	/// </summary>
	public static Color[] ATTRIBUTE_COLORS = {
		Color.black,
		Color.red,
		Color.blue,
		Color.green,
		Color.yellow,
		Color.magenta 
	};

	public static Color[] ATTRIBUTE_COLORS_HSV = {
		Color.black,
		Color.red,
		Color.blue,
		Color.green,
		Color.yellow,
		Color.magenta 
	};


	// Monster -------------------------------------------------
	public static float MONSTER_SPEED_SLOW 	= 0.45f;
	public static float MONSTER_SPEED_NORMAL = 0.6f;
	public static float MONSTER_SPEED_FAST 	= 0.75f;

	// Girl ---------------------------------------------------
	public static float COLOR_DAMAGE = 3f;
}
