/*
 * Picks a random loading screen image, either a girl or a monster, and downloads it as a PNG. The
 * number of stages cleared sets both the odds of a monster and how many monster images can be
 * chosen. setSprites is the entry point: it starts the download and fades the background alpha in
 * over 0.5 seconds at the same time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LoadingViewCtrl : MonoBehaviour {

	public SpriteRenderer LoadingBg;

	public GameObject LoadingAnimation;

	/// <summary>
	/// Folder, prefix and id are appended to this base to form the image URL.
	/// </summary>
	private string BASE_URL = "http://loading-assets.example/gungungirls/loading/";
	private string GIRL_URL = "Girls/ld_girl_";
	private string MONSTER_URL = "Monsters/ld_monster_";

	/// <summary>
	/// Also read by monsterShuffle, so both depend on getShuffledSprite setting it first.
	/// </summary>
	private int stageCountCleared;


	void Start (){
		if(LoadingAnimation != null){
			iTween.FadeFrom(LoadingAnimation, 0f, 0.2f);
		}
	}

	//画像urlの取得
	string getPngUrl(bool pIsGirl, int id) {
		// stageCountCleared is set in getShuffledSprite, before the odds and this call.
		Debug.Log("stageCountCleared:"+stageCountCleared);

		string url = BASE_URL;
		//girlかmonsterか
		if(pIsGirl){
			url +=GIRL_URL;
		}else{
			url +=MONSTER_URL;
		}

		//idセット
		url += id.ToString("D2") + ".png";

		// Example: a girl with id 3 gives BASE_URL + "Girls/ld_girl_03.png".
		return url;
	}

	//全部処理
	void getShuffledSprite() {
		string url;
		int id=0;
		int probability=0;
		stageCountCleared = new DataCtrl().getCountStagesCleared();

		// probability is the monster chance out of 1000. For example, 45 stages cleared gives 300,
		// which is a 30% chance of a monster.
		if(stageCountCleared >= 100){
			probability =450;
		}else if(stageCountCleared >= 80){
			probability =400;
		}else if(stageCountCleared >= 60){
			probability =350;
		}else if(stageCountCleared >= 40){
			probability =300;
		}else if(stageCountCleared >= 20){
			probability =150;
		}else if(stageCountCleared >= 10){
			probability =100;
		}else{
			probability =0;
		}

		// The integer upper bound is exclusive, so shuffle runs from 0 to 999; a probability of 0
		// always picks a girl.
		int shuffle = Random.Range(0,1000);

		if(shuffle >= probability){
			//girl
			id = girlShuffle();
			url = getPngUrl(true, id);
		}else{
			//monster
			id = monsterShuffle();
			url = getPngUrl(false,id);
		}

		StartCoroutine(getSpriteFromWeb(LoadingBg, url));
	}

	int girlShuffle(){
		// Gives ids 1 to 6.
		int randomValue = Random.Range (1,7);
		return randomValue;
	}

	int monsterShuffle(){
		int count =0;

		if(stageCountCleared >= 80){
			count = 53;
		}else if(stageCountCleared >= 60){
			count = 48;
		}else if(stageCountCleared >= 40){
			count = 43;
		}else if(stageCountCleared >= 20){
			count = 38;
		}else if(stageCountCleared >= 10){
			count = 20;
		}else{
			count = 5;
		}

		// The upper bound is exclusive: a count of 53 gives ids 1 to 52, and a count of 5 gives
		// ids 1 to 4.
		int randomValue = Random.Range (1,count);
		return randomValue;
	}

	public void setSprites(){
		getShuffledSprite();
		// The fade runs on its own 0.5-second timer and does not wait for the download to finish.
		iTween.ValueTo(gameObject, iTween.Hash("from",0,"to", 1, "time", 0.5f, "onupdate","UpdateHandler"
		                                       , "easetype",iTween.EaseType.linear));
	}

	/// <summary>
	/// Keeps the current RGB and changes only the alpha.
	/// </summary>
	void UpdateHandler(float value) {
		Color newColour = LoadingBg.color;
		newColour.a = value;
		LoadingBg.color = newColour;
	}
	
	IEnumerator getSpriteFromWeb(SpriteRenderer pSprite, string pUrl)
	{
		Debug.Log ("pUrl:"+pUrl);
		WWW www = new WWW(pUrl);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			Texture2D tex2D = www.texture ;
			// If the download fails, the renderer keeps its previous sprite.
			Sprite sprite = Sprite.Create(tex2D , new Rect(0, 0, tex2D.width, tex2D.height) , Vector2.one / 2);
			pSprite.sprite = sprite ;
		}
		
		www.Dispose() ;
	}
}
