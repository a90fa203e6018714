/*
 * Animates the event menu in and out. Start slides and fades in the children named EventTitle and
 * EventTable, animating each box under the table separately. fadeOutView plays the reverse motion
 * and then destroys the menu after one second. Children with other names are not touched.
 */
using UnityEngine;

public class EventMenuCtrl : MonoBehaviour
{
	//メニューのタイトル
	public GameObject _LblTitle;

	//イベントボックスの配置場所
	public GameObject _EventBox;

	// Use this for initialization
	void Start ()
	{
		//各ユーザーインターフェイス描画処理
		fadeInView();
	}

	//　描画処理
	public void fadeInView(){

		//各ユーザーインターフェイスの表示処理
		for(var i=0; i<transform.childCount ; i++ ) {

			//対象オブジェクト取得
			GameObject go = transform.GetChild(i).gameObject;

			// Table boxes are staggered by 0.08 s each, so box 0 starts at 0.08 s and box 2 at
			// 0.24 s, arriving from x = -13 in a cascade.
			if(go.name=="EventTable"){
				for(var j=0; j<go.transform.childCount ; j++ ) {
					//ボックス情報取得
					GameObject obj = go.transform.GetChild(j).gameObject;
					//ボックスのフェードイン処理
					iTween.MoveFrom(obj,iTween.Hash("x",-13f ,"time",0.4f ,"delay",0.08f * (j+1) ,"easetype",iTween.EaseType.easeOutQuad));
					//ボックスのフェード処理
					iTween.FadeFrom(obj ,0 , 0.2f);
				}
			}else if(go.name=="EventTitle"){
				//ボックスのフェードイン処理
				iTween.MoveFrom(go,iTween.Hash("x",-13f ,"time",0.4f ,"delay",0.08f  ,"easetype",iTween.EaseType.easeOutQuad));
				//ボックスのフェード処理
				iTween.FadeFrom(go ,0 , 0.2f);
			}
		}
	}

	// 消去処理
	public void fadeOutView(){

			//各ユーザーインターフェイスの消去処理
		for(var i=0; i<transform.childCount ; i++ ) {
	
			//対象オブジェクト取得
			GameObject go = transform.GetChild(i).gameObject;
			// Box j finishes at 0.08(j+1) + 0.4 s, so with more than seven boxes the later ones
			// are still moving when the one-second Destroy removes them.
			if(go.name=="EventTable"){
				for(var j=0; j<go.transform.childCount ; j++ ) {
					//ボックス情報取得
					GameObject obj = go.transform.GetChild(j).gameObject;
					//ボックスのフェードアウト処理
					iTween.MoveTo(obj,iTween.Hash("x",-13f ,"time",0.4f ,"delay",0.08f * (j+1) ,"easetype",iTween.EaseType.easeOutQuad));
					//ボックスのフェード処理
					iTween.FadeTo(obj ,0 , 0.2f);
				}
			}else if(go.name=="EventTitle"){
				//ボックスのフェードアウト処理
				iTween.MoveTo(go,iTween.Hash("x",-13f ,"time",0.4f ,"delay",0.08f ,"easetype",iTween.EaseType.easeOutQuad));

				//ボックスのフェード処理
				iTween.FadeTo(go ,0 , 0.2f);
			}
		}

		//自分を破棄する
		Object.Destroy(gameObject , 1f);
	}
}
