/*
 * Loads numbered character and costume asset bundles from the app's persistent data folder and
 * shows them so each one can be checked by eye. resetImage builds a file name from number and
 * Name, creates a fresh GameObject, and starts a loader chosen by TestCheckMode. For Story and
 * Costume, LoadAssetStory puts the bundle's main asset on a SpriteRenderer as a sprite. For
 * Battle, LoadObj instantiates the main asset as a GameObject. getFilePath reads mMain_path, so
 * resetImage or resetBytes must set it before any path is built, and PlusCheck steps through
 * numbers 1 to 30.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class AssetBundleSpriteCheck : MonoBehaviour {


	string mSave_path = string.Empty;
	/// <summary>
	/// Set to Application.persistentDataPath by resetImage and resetBytes and read by getFilePath;
	/// it stays empty until one of them runs.
	/// </summary>
	string mMain_path = string.Empty;


	/// <summary>
	/// Inserted between the persistent data path and the asset folder in getFilePath.
	/// </summary>
	const string FILE_SAVE_MAIN_PATH = "/dalviza/";
	const string FILE_ACCESS = "file://";

	const string DATA_ARRAR ="DataArray";

	/// <summary>
	/// Selects which loader resetImage starts and, for the sprite modes, which folder it reads.
	/// </summary>
	public enum AssetCheck {
		Story,
		Costume,
		Battle
	};

	public AssetCheck TestCheckMode;

	/// <summary>
	/// ToString of the chosen value becomes the file name suffix, for example costumes_icon.
	/// </summary>
	public enum AssetFileName {
		costumes_cutin,
		costumes_icon,
		costumes,
		costumes_sd_icon,
		costumes_sd
	};

	public AssetFileName Name;

	public string fileName;

	public SpriteRenderer mSpriteRenderer;

	public bool destroy = false;

	public GameObject Obj;

	/// <summary>
	/// Used both as the folder name and as the three-digit file prefix.
	/// </summary>
	public int number;

	public TextMesh mTextmesh;

	public Material sprite_Custom;

	/// <summary>
	/// Gets testId set to number whenever a sprite goes to setSprite, so spriteRectCheck reloads
	/// its sizes.
	/// </summary>
	public spriteRectCheck mRectCheck;

	public SpriteRenderer setSprite;

	public Material CustomMaterial;

	/// <summary>
	/// Wraps past 30 back to 1: number 30 becomes 31 and is reset to 1 before the reload.
	/// </summary>
	public void PlusCheck(){
		number ++;

		if(number>30){
			number = 1;
		}
		resetImage();
	}

	public void resetImage(){

		// The previous object is destroyed only when destroy is set; otherwise each reload leaves
		// the old object in the scene.
		if(destroy && Obj != null){
			Destroy(Obj);
		}
		mMain_path = Application.persistentDataPath;

		// Example: number 7 with Name costumes_icon gives "7/007_costumes_icon".
		fileName = number +"/"+string.Format("{0:D3}", number)+ "_" +Name.ToString();

		Obj = new GameObject();
		Obj.name = fileName;

		// Sprite modes add a renderer first because LoadAssetStory writes mSpriteRenderer when
		// setSprite is null; Battle adds none, since the bundle supplies its own object.
		if(TestCheckMode == AssetCheck.Costume){
			mSpriteRenderer = Obj.AddComponent<SpriteRenderer>();
			StartCoroutine (LoadAssetStory ("Costumes", fileName));
		}else if(TestCheckMode == AssetCheck.Story){
			mSpriteRenderer = Obj.AddComponent<SpriteRenderer>();
			StartCoroutine (LoadAssetStory ("ScenarioCharacters", fileName));
		}else if(TestCheckMode == AssetCheck.Battle){
			StartCoroutine (LoadObj("Costumes", fileName));
		}
	}

	/// <summary>
	/// Unlike resetImage, this destroys any existing Obj whatever the destroy flag says.
	/// </summary>
	void OnEnable(){

		if(Obj != null){
			Destroy(Obj);
		}
		resetImage();
	}

	/// <summary>
	/// Builds the same name as resetImage but always loads from Costumes and does not add a
	/// SpriteRenderer itself.
	/// </summary>
	void resetBytes(){
		mMain_path = Application.persistentDataPath;
		
		fileName = number +"/"+string.Format("{0:D3}", number)+ "_" +Name.ToString();
		
		Obj = new GameObject();
		Obj.name = fileName;

		StartCoroutine (LoadAssetStory ("Costumes", fileName));
	}

	IEnumerator loadByteImage(string folder, string path){
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		
		// getFilePath already appends "_Android.unity3d", so the request ends in
		// "_Android.unity3d.bytes".
		string pPath = getFilePath(folder, path)+".bytes";
		
		using (WWW www = new WWW(pPath)) {
			yield return www;
			if(string.IsNullOrEmpty(www.error)){

				// The 1x1 texture is only a starting size; LoadImage replaces its size and
				// contents with the decoded image.
				Texture2D mTexture =new Texture2D(1,1, TextureFormat.ARGB32, false, false);
				mTexture.LoadImage(www.bytes);


				if(setSprite == null){
					mSpriteRenderer.sprite = Sprite.Create(mTexture, new Rect(0, 0, mTexture.width, mTexture.height),new Vector2(0.5f, 5));
				}else{
					mRectCheck.testId = number;
					setSprite.sprite = Sprite.Create(mTexture, new Rect(0, 0, mTexture.width, mTexture.height),new Vector2(0.5f, 5));
				}
			}	
			www.Dispose() ;
		}
	}

	void Update () {

	}

	public IEnumerator LoadObj(string folder, string pPath)
	{
		DLManager mDLManager = Singleton<DLManager>.GetInstance();

		GameObject _SDCharactor = null;
		using (WWW www = new WWW(getFilePath(folder, pPath))) {
			yield return www ;

			if(string.IsNullOrEmpty(www.error))
			{
				// AssetBundleインスタンス作成
				AssetBundle assetBundle = www.assetBundle ;
				
				// AssetBundleから欲しいAssetを引っ張ってくる
				_SDCharactor = (GameObject)Instantiate(assetBundle.mainAsset) ;
				
				// Unload(false) frees the bundle but keeps the instantiated clone and the assets
				// it already uses.
				assetBundle.Unload(false) ;
				
				// Obj now refers to the clone, so the next OnEnable, or a resetImage with destroy
				// set, removes the clone.
				Obj = _SDCharactor;
								
			}	
			
			www.Dispose() ;	
		}

		// When the download failed, _SDCharactor is still null and nothing more is set up.
		if(_SDCharactor == null){
			yield break;
		}
		_SDCharactor.transform.position = new Vector3(0f, 0f, 0f);
		// The clone is first put at the world origin and then parented under this component's
		// transform.
		_SDCharactor.transform.parent = transform;
		Animator _SDCharaAnimtor = _SDCharactor.GetComponent<Animator> ();
		SpriteRenderer spriteRenderer = _SDCharactor.GetComponent<SpriteRenderer>();
		spriteRenderer.material = sprite_Custom;
		// A grey tint of (0.5, 0.5, 0.5) halves each colour channel drawn through sprite_Custom.
		spriteRenderer.color = new Color(0.5f,0.5f,0.5f,1);

		

	}

	public IEnumerator LoadAssetStory(string folder, string pPath)
	{
		Debug.Log (pPath);
		DLManager mDLManager = Singleton<DLManager>.GetInstance();

		// This ".bytes" path is only logged; the request below uses the plain bundle path.
		string getPath = getFilePath(folder, pPath)+".bytes";
		Debug.Log (getPath);
		GameObject aObj = null;
		using (WWW www = new WWW(getFilePath(folder, pPath))) {
			yield return www ;
			
			if(string.IsNullOrEmpty(www.error))
			{
				// AssetBundleインスタンス作成
				AssetBundle assetBundle = www.assetBundle ;
				
				// AssetBundleから欲しいAssetを引っ張ってくる
				if(setSprite == null){
					if(mSpriteRenderer == null){
						Debug.Log("null");
					}
					// The cast requires the bundle's main asset to be a Sprite.
					mSpriteRenderer.sprite = (Sprite)assetBundle.mainAsset;
				}else{
					mRectCheck.testId = number;
					setSprite.sprite = (Sprite)assetBundle.mainAsset;
				}
				assetBundle.Unload(false);
			}else{
				Debug.Log (www.error);
			}	
			www.Dispose() ;	
		}
	}


	public string getFilePath(string filePath, string fileName) {
		fileName += "_Android.unity3d";
		string addFileName = filePath + "/" + fileName;
		Debug.LogWarning ("**************************"+filePath);
		
		string returnText = (FILE_ACCESS + mMain_path + FILE_SAVE_MAIN_PATH + addFileName).Replace(" ","%20");
		Debug.Log ("returnText:"+returnText);
		return returnText.Trim();
	}
}
