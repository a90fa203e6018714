/*
 * Gives a sprite a selected or unselected look by switching its sprite, tweening its scale and
 * tweening its color, each step turned on by its own flag. select and unselect set the state and
 * then apply all three steps, and changeState toggles between them. Start records the default
 * scale and color, so select or unselect called before Start runs uses values that have not been
 * captured yet.
 */
using UnityEngine;

/// <summary>
/// 押してるので、押してないので、みたいな表現したい時
/// </summary>
public class SelectedCtrl : MonoBehaviour {

	public Sprite SELECTED;
	public Sprite NOT_SELECTED;
	public float SCALE_CHANGE_VALUE; //選択された時の拡大縮小率
	public float SCALE_CHANGE_TIME; //拡大縮小アニメーション速度
	public iTween.EaseType EASE_TYPE = iTween.EaseType.easeInBack;

	public Vector3 defaultScale;
	public SpriteRenderer thisSprite;

	public bool isChangeScale = false;
	public bool isChangeSprite = false;
	public bool isChangeColorGrayScale = false;
	public Color defaultColor;
	public Color targetColor;

	private bool mIsSelected; 

	// Use this for initialization
	void Start () {
		if (thisSprite == null) {
			thisSprite = gameObject.GetComponent<SpriteRenderer>();
		}

		defaultScale = transform.localScale;

		getGrayScale();
	}

	/// <summary>
	/// はじめの色ととグレースケールの色をとっとく
	/// </summary>
	private void getGrayScale(){
		defaultColor = thisSprite.color;
		// Fixed target color built from HSV values; it is the color the sprite tweens to when
		// unselected.
		targetColor = ColorHSV.FromHsv (360, 1, 170);

	}
	
	/// <summary>
	/// 各プロパティに合わせて変化させてください
	/// </summary>
	public void select(){

		mIsSelected = true;
		
		changeSprite ();
		changeScale ();
		changeColorGrayScale();
	}

	/// <summary>
	/// 各プロパティを逆の状態に戻してください
	/// </summary>
	public void unselect(){
	
		mIsSelected = false;

		changeSprite ();
		changeScale ();
		changeColorGrayScale();
	}

	/// <summary>
	/// 選択中の場合押されたら未選択に、　未選択中だったら選択に
	/// </summary>
	public void changeState(){

		if (mIsSelected) {
			unselect();
		} else {
			select();
		}
	}

	/// <summary>
	/// 選択状態に変更
	/// </summary>
	private void changeSprite(){
		// Skipped when the flag is off or no SpriteRenderer was found.
		if(!isChangeSprite || thisSprite == null){
			return;
		}
		if (mIsSelected) {
			thisSprite.sprite = SELECTED;
		} else {
			thisSprite.sprite = NOT_SELECTED;
		}
	}

	/// <summary>
	/// 大きさ変更
	/// </summary>
	private void changeScale(){
		
		if(!isChangeScale){
			return;
		}
		// Selected returns to defaultScale; unselected scales by SCALE_CHANGE_VALUE, e.g. 0.9 on a
		// scale of 1 gives 0.9.
		if(mIsSelected){
			iTween.ScaleTo(gameObject, iTween.Hash ("scale", defaultScale, "time", SCALE_CHANGE_TIME,"easetype",EASE_TYPE));
		} else {
			iTween.ScaleTo(gameObject, iTween.Hash ("scale", (defaultScale * SCALE_CHANGE_VALUE), "time", SCALE_CHANGE_TIME,"easetype",EASE_TYPE));
		}
	}

	/// <summary>
	/// グレースケールへ
	/// </summary>
	private void changeColorGrayScale(){
		if (!isChangeColorGrayScale) {
			return;
		}

		// Selected restores the starting color; unselected tweens to targetColor, using the same
		// time as the scale tween.
		if (mIsSelected){
			iTween.ColorTo (thisSprite.gameObject, iTween.Hash ("color",  defaultColor, "time", SCALE_CHANGE_TIME));
		} else {
			iTween.ColorTo (thisSprite.gameObject, iTween.Hash ("color",targetColor, "time",  SCALE_CHANGE_TIME));
		}
	}

}
