/*
 * Shows the player's life as three icon sprites and plays a scale pulse on one icon when the value
 * changes. startSetLife fills the icons with no animation, while setLife and upLife store the new
 * value, pulse the icon at index life minus one, then redraw all three.
 */
using UnityEngine;
using System.Collections;
/*
ライフに関するクラスです 
*/

public class LifeCtrl : MonoBehaviour {

	public Sprite[] _LifeSprite;
	public GameObject[] _LifeIcon;

	private Vector3 mDefaultScale; // デフォルトスケール
	private int mLife = 3; // ライフの初期値

	// 演出系
	private float scaleUpSize = 2.0f;

	// Use this for initialization
	void Start () { // スタート
		// Icon 0's scale is the rest size that every icon's pulse returns to, so all icons are
		// expected to share it.
		mDefaultScale = _LifeIcon[0].transform.localScale;
	}

	// ライフの初期化を行う
	public void startSetLife(int pLife){
		// ライフアイコンの表示をする
		for( int i = 0; 3 > i; i++){
			_LifeIcon[i].SetActive(true);
		}
		// ライフの取得
		mLife = pLife;
		// デフォルトの状態に更新して
		for(int i = 0; 3 > i; i++){
			_LifeIcon[i].GetComponent<SpriteRenderer>().sprite = _LifeSprite[0];
			// Slots below the life value get sprite 1 and the rest get sprite 0; with life 2,
			// icons 0 and 1 get sprite 1 and icon 2 gets sprite 0.
			if( pLife > i){
				_LifeIcon[i].GetComponent<SpriteRenderer>().sprite = _LifeSprite[1];
			}
		}
	}

	// ライフに変動を与える
	public void setLife(int pLife){
		mLife = pLife;
		// 演出
		loseLifeAnimation(mLife);
		// デフォルトの状態に更新して
		for(int i = 0; 3 > i; i++){
			_LifeIcon[i].GetComponent<SpriteRenderer>().sprite = _LifeSprite[0];
			if( pLife > i){
				_LifeIcon[i].GetComponent<SpriteRenderer>().sprite = _LifeSprite[1];
			}
		}
	}

	// ライフアップ
	public void upLife(){
		mLife++;
		// 演出
		loseLifeAnimation(mLife);
		// デフォルトの状態に更新して
		for(int i = 0; 3 > i; i++){
			_LifeIcon[i].GetComponent<SpriteRenderer>().sprite = _LifeSprite[0];
			if( mLife > i){
				_LifeIcon[i].GetComponent<SpriteRenderer>().sprite = _LifeSprite[1];
			}
		}
	}

	// ライフを取得する
	public int getLifeNum(){
		return mLife;
	}
	// ライフを失う際のアニメーションをする
	private void loseLifeAnimation(int pLife){
		pLife--;
		// Life 1 to 3 maps to icons 0 to 2; life 0 or above 3 plays nothing, and the active check
		// is needed because an inactive object cannot start coroutines.
		if( gameObject.activeSelf && pLife < 3 && pLife >= 0){
			StartCoroutine(animation(_LifeIcon[pLife]));
		}
	}
	// ライフを失う時の演出
	private IEnumerator animation(GameObject gameObject){
		Vector3 aScale = mDefaultScale;
		aScale.x *= scaleUpSize;
		aScale.y *= scaleUpSize;
		// Doubles x and y over 0.5 s, waits that long, then tweens back to the rest scale.
		iTween.ScaleTo(gameObject,iTween.Hash("scale",aScale,"time",0.5f));
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(gameObject,iTween.Hash("scale", mDefaultScale,"time",0.50f));
	}
}
