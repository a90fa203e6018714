/*
 * Holds the monster speed, HP, drop-rate and stage-color values that MonsterManager copies at
 * battle start, and lets them be tuned in play through an on-screen slider panel. Update shows or
 * hides the panel background from isSettingMode every frame, OnGUI draws the sliders only in that
 * mode, and actionOpenSettings flips the mode.
 */
using UnityEngine;

public class ParamSettingCtrl : MonoBehaviour {
	public bool isSettingMode = false;
	public GameObject settingBg;
	public float MONST_SPEED_SLOW = 0.6f;
	public float MONST_SPEED_NORMAL = 1f;
	public float MONST_SPEED_FAST = 1.2f;
	public float MONST_HP = 900f;
	public float PERCENT_COIN = 50f;
	public float PERCENT_PIECE = 50f;
	public float PERCENT_DIAMOND = 30f;
	/// <summary>
	/// Values 0 to 5 match the rounded COLOR_MODE slider.
	/// </summary>
	public enum COLOR_STAGE {
		DEFAULT = 0,
		RED,
		BLUE,
		GREEN,
		YELLOW,
		PURPLE
	}
	public COLOR_STAGE _COLOR;

	public float COLOR_MODE = 0f;
	public Vector2 SIZE = new Vector2(100f, 50f);
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (isSettingMode) {
			settingBg.SetActive (true);
		} else {
			settingBg.SetActive (false);
		}
	}

	void OnGUI () {
		if (!isSettingMode) {
			return;
		}
		// 操作する棒
		MONST_SPEED_SLOW = GUI.HorizontalSlider (new Rect (0, 0, SIZE.x, SIZE.y), MONST_SPEED_SLOW, 0.1f, 2f);
		MONST_SPEED_NORMAL = GUI.HorizontalSlider (new Rect (0, SIZE.y, 100f, 50f), MONST_SPEED_NORMAL, 0.1f, 2f);
		MONST_SPEED_FAST = GUI.HorizontalSlider (new Rect (0, SIZE.y * 2, 100f, 50f), MONST_SPEED_FAST, 0.1f, 2f);
		MONST_HP = GUI.HorizontalSlider (new Rect (0, SIZE.y * 3, 100f, 50f), MONST_HP, 100f, 2000f);
		PERCENT_PIECE = GUI.HorizontalSlider (new Rect (0, SIZE.y * 4, 100f, 50f), PERCENT_PIECE, 0, 100f);
		PERCENT_DIAMOND = GUI.HorizontalSlider (new Rect (0, SIZE.y * 5, 100f, 50f), PERCENT_DIAMOND, 0, 100f);
		// Rounding before passing the value makes the slider snap to whole numbers 0 to 5.
		COLOR_MODE = GUI.HorizontalSlider (new Rect (0, SIZE.y * 6, 100f, 50f), Mathf.Round (COLOR_MODE), 0, 5f);

		// 用語
		GUI.Label (new Rect (SIZE.x, 0, SIZE.x, SIZE.y), "MONST_SPEED_SLOW : " + MONST_SPEED_SLOW.ToString("F2"));
		GUI.Label (new Rect (SIZE.x, SIZE.y, SIZE.x, SIZE.y), "MONST_SPEED_NORMAL : " + MONST_SPEED_NORMAL.ToString("F2"));
		GUI.Label (new Rect (SIZE.x, SIZE.y * 2, SIZE.x, SIZE.y), "MONST_SPEED_FAST : " + MONST_SPEED_FAST.ToString("F2"));
		GUI.Label (new Rect (SIZE.x, SIZE.y * 3, SIZE.x, SIZE.y), "MONST_HP : " + MONST_HP.ToString("F0"));
		GUI.Label (new Rect (SIZE.x, SIZE.y * 4, SIZE.x, SIZE.y), "PERCENT_PIECE : " + PERCENT_PIECE.ToString("F0"));
		GUI.Label (new Rect (SIZE.x, SIZE.y * 5, SIZE.x, SIZE.y), "PERCENT_DIAMOND : " + PERCENT_DIAMOND.ToString("F0"));
		GUI.Label (new Rect (SIZE.x, SIZE.y * 6, SIZE.x, SIZE.y), "COLOR_MODE : " + (COLOR_STAGE) Mathf.RoundToInt (COLOR_MODE));
		// The rounded value picks the enum, for example 2.4 rounds to 2, BLUE; this runs only
		// while the panel is open.
		_COLOR = (COLOR_STAGE) Mathf.RoundToInt (COLOR_MODE);
	}

	void actionOpenSettings () {
		if (isSettingMode) {
			isSettingMode = false;
		} else {
			isSettingMode = true;
		}
	}
}
