/*
 * Runs a scripted story scene. DataCtrl supplies a list of script lines, and Update consumes them
 * one per step: by first character, each line is a comment, a speaker and expression marker, a '#'
 * command, or text that is typed out one character at a time. Commands build and change sprite
 * objects (background, characters with face layers, overlay images), play sound, shake, flash,
 * fade the screen, branch, jump and keep string flags. Sprite loads are queued in three parallel
 * lists that a coroutine started from Update drains one at a time through AssetBundleLoadCtrl.
 * Taps arrive through actionBtnScreen and actionBtnBranch, which set mFlgStep so the next frame
 * advances. initValue, or debugStory when storyDebug is set, must fill mStoryLine and the tables
 * before mSceneStart lets Update read the script.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ストーリー制御クラス.1
/// </summary>
public class StoryCtrl : MonoBehaviour
{
	/// <summary>
	/// Shared audio controller used by setSE, changeBGM and the tap and skip sounds; the
	/// AudioSource methods in the audio region are separate from it.
	/// </summary>
	private AudioCtrl mAudioCtrl;
	private ResourcesManager mResourcesManager;
	
	/// <summary>
	/// Full-screen sprite whose color and alpha execScreenOut and execScreenOff animate for fades
	/// to white or black.
	/// </summary>
	public	SpriteRenderer	_Screen;
	public	SpriteRenderer	_Background;
	public	TextMesh		_TextMessage;
	public	GameObject		_MessageBoard;
	public	GameObject		_TapMark;
	public	GameObject		_CharaBox;
	/// <summary>
	/// Parent of the instantiated branch buttons; setBranch calls its BRGrid Reposition after
	/// adding them.
	/// </summary>
	public	GameObject		_BtnBranchGroup;
	/// <summary>
	/// Tap area for advancing; timeout deactivates it for a given number of seconds.
	/// </summary>
	public	GameObject		_BtnScreen;
	public	TextMesh		_CharaName;
	public	TextAsset		_TextAsset;
	
	/// <summary>
	/// Gates script processing in Update. It stays false until the line list and character tables
	/// exist, and it is cleared again once the script runs out, so endStory is reached only once
	/// from Update.
	/// </summary>
	private bool			mSceneStart = false;
	/// <summary>
	/// Read by debugStory, and incremented in endStory when storyDebug is set, so there it must
	/// parse as an integer.
	/// </summary>
	public string 			storyId;
	/// <summary>
	/// Supplies character IDs, sprite paths, face and body offsets and BGM numbers; Start fetches
	/// it from this same GameObject.
	/// </summary>
	private StoryPositionScaleManager mStoryManager;		
	public bool 			storyDebug = false;

	// シーンチェンジ
	private GameCtrl 		mGameCtrl;
	private string			mNextScene;
	
	// オーディオ関係
	private GameObject		mAudio;
	private AudioSource		mAudioBGM;
	/// <summary>
	/// Number of SE AudioSources createAudio builds.
	/// </summary>
	private int				mAudioSENum = 10;
	private AudioSource[]	mAudioSE;

	
	// StorySceneオブジェクト
	private ArrayList mStoryLine;	// 表示するストーリーの行。
	/// <summary>
	/// Index of the next line Update will read. Update adds one after every processed line,
	/// including lines whose handlers moved it, so the jump code leaves it one short of where the
	/// next read should land.
	/// </summary>
	private int mStoryIndex;		// ストーリー配列の現在地。
	/// <summary>
	/// Characters on screen, keyed by the name part after '_' of a "&lt;face&gt;_&lt;name&gt;" key.
	/// The same name is given to the GameObject, which is why FindChild(name) reaches it.
	/// </summary>
	private Hashtable mCharacter;	// 現在表示中のキャラクター配列
	private Hashtable mTextures;	// 現在表示中のテクスチャ
	/// <summary>
	/// When true, Update processes the next line on its next frame. It starts true so the first
	/// line runs at once. '@' and '#' lines set it again to chain on; text lines leave it false
	/// until a tap.
	/// </summary>
	private bool mFlgStep = true;	// ステップ実行中。
	/// <summary>
	/// False while text is still typing; a tap sets it to show the whole text at once, and it stays
	/// true after typing so the next tap advances instead.
	/// </summary>
	private bool mFlgTipping;
	private string mCharaName = string.Empty;
	/// <summary>
	/// Expression key "&lt;face&gt;_&lt;name&gt;" from the last '@' line; textTipping passes it to
	/// activeCharacter to pick which character is highlighted.
	/// </summary>
	private string mCharaKey = string.Empty;
	private string mCharaFace = string.Empty;
	
	private Hashtable mBranchsObject;
	/// <summary>
	/// Maps each button name "BtnBranch&lt;i&gt;" to the label line that choosing it jumps to.
	/// </summary>
	private Hashtable mBranchsJump;
	/// <summary>
	/// While true, actionBtnScreen ignores screen taps, so only a branch button can move the story
	/// on.
	/// </summary>
	private bool mFlgBranch = false;
	/// <summary>
	/// Template cloned for each choice; its name is also used as the TouchUpCtrl receive method
	/// name.
	/// </summary>
	public GameObject _BtnBranch;
	
	/// <summary>
	/// Flags set by #フラグ and compared in checkFlag. Hashtable.Add throws on a key already present,
	/// so a flag can be set only once per story.
	/// </summary>
	private Hashtable mFlagList;
	
	/// <summary>
	/// Seconds for the character fade in and out; delCharatter delays Destroy by the same time so
	/// the fade can finish.
	/// </summary>
	private float FADE_TIME = 0.2f;
	private float SHAKE_TIME = 0.5f;
	
	// 非同期アセットバンドル読み込み
	public bool loadingAsset = false; //アセット読み込み中
	/// <summary>
	/// Set by completeAssetBundle; loadAssetBundle polls it to know the current bundle load has
	/// ended.
	/// </summary>
	private bool loadAssetFlg = false; //アセット読み込み完了
	/// <summary>
	/// Seconds the scene has been running; rounded and reported when the story is skipped.
	/// </summary>
	private float mTimer =0.0f;
	/// <summary>
	/// This list, pDirectoryList and pFilePathList are parallel queues: the same index in each is
	/// one load request. loadListAsset appends to all three and startLoad removes from the front of
	/// all three.
	/// </summary>
	List<SpriteRenderer> pSpriteList = new List<SpriteRenderer>();
	public List<string> pDirectoryList = new List<string>();
	List<string> pFilePathList = new List<string>();
	
	/// <summary>
	/// False while a plain character body is waiting to load; face objects stay inactive until it
	/// turns true again.
	/// </summary>
	bool isBodyLoaded = true;
	
	//ストーリー初期化
	void Start () {
		//Analytics Tracking
		AnalyticsWrapper.analyticsTrackView("GA_SCENARIO");
		
		// Hides the tap prompt and clears the message before the first line shows.
		_TapMark.SetActive(false);
		_TextMessage.text = string.Empty;
		
		mAudioCtrl = AudioCtrl.GetInstance();
		mResourcesManager = GameCtrl.GetInstance().gameObject.GetComponent<ResourcesManager>();
		mStoryManager = this.gameObject.GetComponent<StoryPositionScaleManager>();
		
		if (storyDebug)
		{
			debugStory();
		}
	}

	///
	/// シナリオシーンをシングルで起動した場合の処理。
	/// 制作時のテスト専用。
	///
	private void debugStory()
	{		
		// XMLから、ストーリラインデータリストを作成。
		loadDataBase(storyId, true);
		
		mGameCtrl = GameCtrl.GetInstance();
		// In debug mode endStory loads this scene name.
		mNextScene = "storyTestScene";
		
		mCharacter = new Hashtable();
		mTextures = new Hashtable();
		
		mSceneStart = true;
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="pGameCtrl">Game control.</param>
	/// <param name="pStoryId">Story identifier.</param>
	/// <param name="isBefore">If set to <c>true</c> is before.</param>
	/// <param name="pNextScene">Next scene.</param>
	public void initValue(GameCtrl pGameCtrl, string pStoryId, bool isBefore, string pNextScene)
	{
		mSceneStart = false;
		mGameCtrl = pGameCtrl;
		mNextScene = pNextScene;
		
		// A new flag table for every story, so flags set in one story are not seen by the next.
		mFlagList = new Hashtable();
		
		loadDataBase(pStoryId, isBefore);
		mCharacter = new Hashtable();
		mTextures = new Hashtable();
		
		mSceneStart = true;
		
		mGameCtrl.setViewStory(false, string.Empty, string.Empty, string.Empty);
	}
	
	///
	/// initValue(レアリティ配列版で使用)
	///
	public void initValue(GameCtrl pGameCtrl, string pStoryId, string pTiming, string pNextScene)
	{
		// Same setup as the other overload, except the lines come from DataCtrl.storyLine with a
		// timing string instead of the before/after flag.
		mSceneStart = false;
		mGameCtrl = pGameCtrl;
		mNextScene = pNextScene;
		
		mFlagList = new Hashtable();

		_loadDataBase(pStoryId, pTiming);
		// 演出作る
		mCharacter = new Hashtable();
		mTextures = new Hashtable();
		mSceneStart = true;
		
		mGameCtrl.setViewStory(false, string.Empty, string.Empty, string.Empty);
	}
	

	#region for audio
	/// <summary>
	/// Builds an "Audio" child with one looping BGM source and mAudioSENum non-looping SE sources;
	/// playBGM, playSE, stopSE and stopSEAll dereference these arrays and need this to have run.
	/// </summary>
	private void createAudio()
	{
		mAudio = new GameObject();
		mAudio.transform.parent = this.gameObject.transform;
		mAudio.name = "Audio";
		
		// BGM用オーディオ
		GameObject lAudioBGM = new GameObject();
		lAudioBGM.transform.parent = mAudio.transform;
		lAudioBGM.name = "AudioSourceBGM";
		mAudioBGM = lAudioBGM.AddComponent<AudioSource>();
		mAudioBGM.loop = true;
		
		// SE用オーディオ
		mAudioSE = new AudioSource[mAudioSENum];
		for(int i=0; i<mAudioSENum; i++)
		{
			GameObject lAudioSE = new GameObject();
			lAudioSE.transform.parent = mAudio.transform;
			lAudioSE.name = "AudioSourceSE"+i;
			mAudioSE[i] = lAudioSE.AddComponent<AudioSource>();
			mAudioSE[i].loop = false;
		}
	}
	
	//シナリオBGM設定
	public void playBGM(string pBGM)
	{
		mAudioBGM.clip = getAudioClip(pBGM);
		mAudioBGM.Play();
	}
	
	//シナリオBGM停止
	public void stopBGM()
	{
		mAudioBGM.audio.Stop();
	}
	
	//効果音設定
	public int playSE(string pSE)
	{
		// Returns the index of the source that started playing. The search goes in order from
		// source 0 up to index Length-2; when all of those are busy, nothing plays and 0 is
		// returned.
		Debug.Log("PlaySE:"+pSE);
		// 指定されたSE使用中チェック
		for(int i=0; i<mAudioSE.Length-1; i++)
		{
			if(!mAudioSE[i].isPlaying)
			{
				mAudioSE[i].clip = getAudioClip(pSE);
				mAudioSE[i].Play();
				return i;
			}
		}
		return 0;
	}
	
	//効果音停止
	public void stopSE(int pSEIndex)
	{
		// pSEIndex must lie within 0..mAudioSENum-1, such as a value playSE returned.
		if(mAudioSE[pSEIndex].isPlaying)
		{
			mAudioSE[pSEIndex].audio.Stop();
		}
	}
	
	//効果音停止
	public void stopSEAll()
	{
		for(int i=0; i<mAudioSE.Length-1; i++)
		{
			mAudioSE[i].audio.Stop();
		}
	}
	
	private AudioClip getAudioClip(string pPath)
	{
		// Clips load synchronously from Resources under "Story/Sounds/". A missing clip gives
		// null, so the log line that follows throws.
		AudioClip lAudio = Resources.Load<AudioClip>("Story/Sounds/" + pPath);
		Debug.Log(lAudio.name);
		return lAudio;
	}
	#endregion
	
	#region for storyScenario
	
	/**
	 * storyLineを設定。
	 */
	private void loadDataBase(string pStoryId, bool pIsBefore)
	{
		Debug.Log("DataBase loaded! ID:" + pStoryId + ", isBefore:" + pIsBefore);
		DataCtrl lDataCtrl = new DataCtrl();
		// Passes the current list to DataCtrl and keeps whatever list it returns as the script.
		mStoryLine = lDataCtrl.getStoryLine(mStoryLine, pStoryId, pIsBefore);
	}

	private void _loadDataBase(string pPath, string pTiming)
	{
		DataCtrl lDataCtrl = new DataCtrl();
		mStoryLine = lDataCtrl.storyLine(mStoryLine, pPath, pTiming);
	}
	
	//フレーム処理
	void Update () {
		// With nothing queued, startLoad sets and clears loadingAsset inside this same call. When
		// loads are pending, it yields and keeps the flag set, so only one drain runs at a time.
		if(!loadingAsset) {
			StartCoroutine(startLoad());
		}
		
		if(mSceneStart)
		{
			// At most one script line runs per frame. A chain of '@' and '#' lines advances one
			// line per frame until a text line stops it to wait for a tap.
			if(mFlgStep)
			{
				mFlgStep = false;
				// Hides the tap prompt until the new text finishes typing.
				_TapMark.SetActive(false);

				// 次へアクションの場合はここで。
				if(mStoryIndex >= mStoryLine.Count)
				{
					// Past the last line, the story ends. Clearing mSceneStart first keeps later
					// frames from calling endStory again.
					mSceneStart = false;
					endStory();
					return;
				}
				
				string lLine = (string)mStoryLine[mStoryIndex];
				Debug.Log("aLine:" + lLine);
				// An empty line, like a ';' comment or a '>' line (execCommand acts only on "#"),
				// leaves mFlgStep false, so the story waits for a tap there before the next line.
				if (lLine != string.Empty)
				{
					// Only the first character picks the line kind; anything other than ';', '@',
					// '#' or '>' is shown as dialogue text.
					string lCmd = lLine.Substring(0,1);
					Debug.Log("aCmd:" + lCmd);
					string aText = string.Empty;
	
					// lineの種類チェック
					if (lCmd == ";")
					{
						// コメント
					}
					else if(lCmd == "@")
					{
						// キャラクターの名前と表情を保存
						string[] lPara = lLine.Split(':');
						// Format "@<speaker>_<suffix>:<face>_<name>". For example,
						// "@hero_2:03_hero" gives the shown name "hero" and the key "03_hero",
						// whose face sprite changeFace then loads. A key starting "no" loads no
						// face.
						mCharaName = lPara[0].Substring(1, lPara[0].Length-1);
						string[] lName = mCharaName.Split('_');
						mCharaName = lName[0];
						mCharaKey = lPara[1].ToString();
						Debug.Log("mCharaKey:"+mCharaKey);
						if (! mCharaKey.StartsWith("no"))
						{
							changeFace(mCharaKey);
						}else{
							Debug.Log("MOB");						
						}
						mFlgStep = true;
					}
					else if(lCmd == "#")
					{
						// 命令
						execCommand(lCmd, lLine);
						if(lCmd == "#")
						{
							mFlgStep = true;
						}
					}else if(lCmd == ">")
					{
						// ジャンプ
						execCommand(lCmd, lLine);
					}else{
						// テキスト表示

						if(mCharaName == "ナレーター")
						{
							// Clearing the name hides the name plate. mCharaName stays empty for
							// later text lines until the next '@' line sets it again.
							mCharaName = string.Empty;
						}
						
						_CharaName.text = mCharaName;
						aText += lLine;
	
						// Typing runs as a coroutine while mFlgStep stays false, so the script
						// pauses until actionBtnScreen sets it.
						StartCoroutine(textTipping(aText));
						
					}					
				}
				// Runs after every processed line, including after execJump, checkFlag and
				// setBranch have moved or used the index.
				mStoryIndex++;
			}
			mTimer += Time.deltaTime;
		}
		
	}

	// コマンド実行
	private void execCommand(string pCmd, string aLine)
	{
		if(pCmd == "#")
		{
			// 命令文
			string[] lLines = aLine.Split(':');
			// Only lines with exactly one ':' run. A parameter that itself holds ':' splits into
			// more parts, and the whole command is ignored. Unmatched command names do nothing.
			if(lLines.Length == 2)
			{
				//////////////
				// 各メソッド呼び出し。
				//////////////
				if(lLines[0]=="#背景")
				{
					changeBackground(lLines[1]);	//背景変更
				}
				//////////////
				if(lLines[0]=="#キャラ登場")
				{
					setCharacter(lLines[1]);	//＠キャラ登場
				}
				if(lLines[0]=="#キャラ変更")
				{
					changeCharacter(lLines[1]);	//＠キャラ変更
				}
				if(lLines[0]=="#キャラ退場")
				{
					delCharatter(lLines[1]);	//＠キャラ退場
				}
				if(lLines[0]=="#キャラ表情変更")
				{
					changeFaceAction(lLines[1]);	//＠キャラ表情変更
				}
				if(lLines[0]=="キャラ縦揺れ")
				{
				}
				if(lLines[0]=="キャラ横揺れ")
				{
				}
				//////////////
				if(lLines[0]=="#画像追加")
				{
					setTexture(lLines[1]);		//＠効果インフォ追加
				}
				if(lLines[0]=="#画像削除")
				{
					delTexture(lLines[1]);		//＠効果インフォ削除
				}
				//////////////
				if(lLines[0]=="#効果音")
				{
					setSE(lLines[1]);
				}
				if(lLines[0]=="#BGM")
				{
					changeBGM(lLines[1]);	//BGM変更
				}
				//////////////
				if(lLines[0]=="#揺らす")
				{
					shakeTexture(lLines[1]);	//＠画面揺らす
				}
				if(lLines[0]=="#バイブ")
				{
					vibrate(lLines[1]);	//＠バイブレーション
				}
				//////////////
				if(lLines[0]=="#フラッシュ")
				{
					flashTexture(lLines[1]);	//＠フラッシュ
				}
				if(lLines[0]=="#シーン変更")
				{
					changeScene(lLines[1]);	//＠シーン変更
				}
				//////////////
				if(lLines[0]=="#分岐")
				{
					setBranch(lLines[1]);	//＠条件分岐
				}
				if(lLines[0]=="#ジャンプ")
				{
					execJump(lLines[1]);	//＠指定の台詞行までジャンプ
				}
				//////////////
				if(lLines[0]=="#テキストウィンドウ")
				{
					viewTextWindow(lLines[1]);	//テキストウィンドウ表示／非表示;
				}
				if(lLines[0]=="#タイムアウト")
				{
					// Runs as a coroutine, so the script keeps advancing while the tap area is
					// disabled.
					StartCoroutine(timeout(lLines[1]));	//指定秒クリック判定持たせない;
				}
				//////////////
				if(lLines[0]=="#フラグ")
				{
					setFlag(lLines[1]);	//フラグ代入
				}
				if(lLines[0]=="#条件分岐")
				{
					checkFlag(lLines[1]);	//フラグ確認
				}
				if(lLines[0]=="#動画再生")
				{
					playMovie(lLines[1]);	//動画再生
				}
				
			}
		}
	}
	
	// テキスト表示
	private IEnumerator textTipping(string pText, float aTime = 0.05f)
	{
		Debug.Log("type:"+pText);
		// Before typing, the speaker from the last '@' key is highlighted; that key must contain
		// '_' or the split in activeCharacter throws.
		activeCharacter(mCharaKey);
		string aText = string.Empty;
		// "|BR|" becomes a line break, and "○○" becomes the player's name.
		pText = pText.Replace("|BR|", "\n");
		
		//プレイヤー名
		pText = pText.Replace("○○", GameCtrl.GetInstance().getPlayer().playerName);
		
		// タイピング中判定、ボタンタップで解除
		mFlgTipping = false;
		// Each pass shows one more character and waits aTime seconds. For "AB" at the default 0.05
		// s, "A" shows, then "AB" about 0.05 s later, and the prompt appears about 0.05 s after
		// that. A tap sets mFlgTipping and the next pass shows the full text.
		for(int i = 0; i <pText.Length; i++)
		{
			if(mFlgTipping)
			{
				_TextMessage.text = pText;
				break;
			}
			
			// 一文字ずつ表示
			aText += pText[i];
			_TextMessage.text = aText;
			
			yield return new WaitForSeconds(aTime);
		}
		// Marks typing as done, so the next screen tap advances rather than completing text.
		mFlgTipping = true;
		_TapMark.SetActive(true);
	}
	
	// キャラをアクティブにする。
	private void activeCharacter(string pName)
	{
		string[] lName = pName.Split('_');
		// Uses the part after '_' of "<face>_<name>". For example, "03_hero" makes the object
		// named "hero" white and every other character grey, with child 0 (the face layer) tinted
		// to match.
		string aName = lName[1].Trim();
		foreach(DictionaryEntry lEntry in mCharacter)
		{
			GameObject lObj = (lEntry.Value as GameObject);
			if(lObj.name == aName)
			{
				lObj.GetComponent<SpriteRenderer>().color = Color.white;
				if(lObj.transform.childCount > 0)
				{
					lObj.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
				}
				// The speaker moves to z -1.5 and the others to -1.0, so the speaker sorts apart
				// from them by depth.
				lObj.transform.position = setPositionZ(lObj, -1.5f);
			}else{
				lObj.GetComponent<SpriteRenderer>().color = Color.grey;
				if(lObj.transform.childCount > 0)
				{
					lObj.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.gray;
				}
				lObj.transform.position = setPositionZ(lObj, -1.0f);
			}
		}
	}
	
	private Vector3 setPositionZ(GameObject pObj, float pPosiZ)
	{
		// Returns a changed copy of the position; the caller must assign it back for it to take
		// effect.
		Vector3 lPosi = pObj.transform.position;
		lPosi.z = pPosiZ;
		return lPosi;
	}
	
	/* ここから下は指令文を変換したメソッドのみ。 */

	// 背景を変更
	private void changeBackground(string pPara)
	{
		Debug.Log("背景変更:"+pPara);
		
		// Only the value of the first key=value pair is used. It needs a '/' and an integer right
		// after the first '_'. For example, "x/bg_3" gives the name "bg_3" and the ID 3, and
		// queues "3/bg_3" from the ChapterBackground directory.
		string[] lTextArray = pPara.Split(',');
		string aTPath = string.Empty;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// 背景パス取得
				aTPath = lKeyVal[1].Trim();
			}
		}
		
		string[] lTP = aTPath.Split('/');
		string lChoiceName = lTP[1];
		
		// 背景IDを取得
		int aChoiceBGId;
		string[] aInfo = aTPath.Split('_');
		aChoiceBGId = int.Parse(aInfo[1]);
		
		aTPath = aChoiceBGId + "/" + lChoiceName;
		Debug.Log("aTPath:"+aTPath);
		StartCoroutine(loadListAsset(_Background, "ChapterBackground", aTPath));
	}
	
	//キャラ登場
	private void setCharacter(string pPara)
	{
		Debug.Log("キャラ登場" + pPara);
		// 該当キャラのグループオブジェクトを作成。
		
		bool isBattleStatus = false;
		bool isCostumed = false;
		
		// Parameters are key=value pairs: the first is "<face>_<name>", the third a position
		// "x|y|z", and the fourth a scale. The second is read but not used. All four are needed,
		// since an empty position or scale fails in getVector3.
		string[] lTextArray = pPara.Split(',');
		string aName = string.Empty;
		string aPosi = string.Empty;
		string aScale = string.Empty;
		string aFace = string.Empty;
		string aTPath = string.Empty;
		string aChoiceName = string.Empty;
		int lCharaId = 0;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// キャラ名取得
				string[] lInfo = lKeyVal[1].Split('_');
				aFace = lInfo[0].Trim();
				aName = lInfo[1].Trim();
				
				Debug.Log("aFace: "+ aFace + " aName:" + aName);
				
				// Monsters use one of two fixed sprite paths chosen by the face code and get no
				// face layer.
				if(aName == "monster")
				{
					//モンスターの場合
					if(aFace == "01")
					{
						aChoiceName = "9/normal_C_scenario";
					}else{
						aChoiceName = "10/strong_D_scenario";
					}
				}else{
					// キャラクターの場合
					lCharaId = mStoryManager.getCharacterIdFromName(lInfo[1]);
					
					// Face code "10" is the costumed form: one whole sprite from the Costumes
					// directory with no separate face layer.
					if(aFace == "10")
					{
						isBattleStatus = true;
						Debug.Log("costumed");
						// 服を着替えた時の処理。
						aChoiceName = mStoryManager.costumedCharacterPath(lInfo[1]);
						Debug.Log("aBasePath:"+aChoiceName);
					}else{
						// A plain character gets a body from baseCharacterPath plus a face
						// "<id>/<face>_<name>". For example, "02_hero" with ID 5 gives the face
						// path "5/02_hero". The flag holds the face hidden until a load completes.
						isBodyLoaded = false;	//ストーリーキャラクターの場合
						aChoiceName = mStoryManager.baseCharacterPath(lInfo[1]);
						aTPath = lCharaId + "/" + lKeyVal[1];
						Debug.Log("aBasePath:"+aChoiceName);
					}
				}
			}
			
			if(i == 2)
			{
				// 座標空間
				aPosi = lKeyVal[1];
			}
			if(i == 3)
			{
				// スケール
				aScale = lKeyVal[1];
			}
		}
		
		GameObject lBaseCharaObj;
		// The body request is queued here, ahead of its face request, and startLoad serves the
		// queue in order.
		if(isBattleStatus)
		{
			lBaseCharaObj = getGameObject(aName, aChoiceName, aPosi, aScale, "Costumes");
		}else{
			lBaseCharaObj = getGameObject(aName, aChoiceName, aPosi, aScale, "ScenarioCharacters");
		}
		
		//ストーリーキャラの場合
		if(!isBattleStatus && aName != "monster")
		{
			//顔レイヤー
			GameObject lFaceObj = getFace(aName, aFace, aTPath);	// newFace
			// The face starts at the body's position, becomes its child (so tinting, shaking and
			// fading reach it through the body), then gets shifted by that character's face
			// offset.
			lFaceObj.transform.position = lBaseCharaObj.transform.position;
			
			// ブレンドしない方式
			lFaceObj.transform.parent = lBaseCharaObj.transform;
			
			Vector3 lFacePosi = lFaceObj.transform.position;
			
			// キャラクター別に設定された顔の補正値を参照
			lFacePosi +=  mStoryManager.getCharacterFaceOffset(lCharaId);
			Debug.Log("offset:"+ lFacePosi);
			lFaceObj.transform.position = lFacePosi;
		}
		
		// サイズ調整
		// 補正値取得
		float lAdjustScaleVal = 1.2f;
		Vector3 lCharaAcjust = mStoryManager.getBaseOffset();
		if(isBattleStatus)
		{
			lAdjustScaleVal = 1.0f;
			lCharaAcjust = mStoryManager.getCostumedBaseOffset();
		}
		
		// This uniform scale of 1.2, or 1.0 when costumed, replaces the scale that getGameObject
		// set from the fourth parameter.
		Vector3 lAdjustScale = new Vector3(lAdjustScaleVal, lAdjustScaleVal, lAdjustScaleVal);
		lBaseCharaObj.transform.localScale = lAdjustScale;
		// Translate works in local space by default, so the offset is applied along the body's own
		// axes. The character is then registered, and Hashtable.Add throws if a character with the
		// same name is already on screen.
		lBaseCharaObj.transform.Translate(lCharaAcjust);
	
		// リストに追加
		mCharacter.Add(aName, lBaseCharaObj);
		//フェードインエフェクト
		iTween.FadeFrom(lBaseCharaObj, iTween.Hash("time", FADE_TIME, "alpha", 0));
	}
	
	
	//キャラ変更
	private void changeCharacter(string pPara)
	{
		Debug.Log("キャラ変更" + pPara);
		
		// Pairs are "<face>_<name>", a sprite path under ScenarioCharacters, and a world position
		// "x|y|z". The object must already exist, since a missing child makes FindChild return
		// null and the next access throws.
		string[] lTextArray = pPara.Split(',');
		string aName = string.Empty;
		string aChoiceName = string.Empty;
		string aPosi = string.Empty;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			
			if(i == 0)
			{
				// キャラ名取得
				string[] lInfo = lKeyVal[1].Split('_');
				aName = lInfo[1].Trim();
			}
			
			if(i == 1)
			{
				// キャラクター
				aChoiceName = lKeyVal[1];
			}
			
			if(i == 2)
			{
				// 座標空間
				aPosi = lKeyVal[1];
			}
		}
		
		GameObject lImgObj = this.gameObject.transform.FindChild(aName).gameObject;
		
		// 座標空間
		Vector3 lPosi = getVector3(aPosi);
		lImgObj.transform.position = lPosi;
		
		StartCoroutine(loadListAsset(lImgObj.GetComponent<SpriteRenderer>(), "ScenarioCharacters", aChoiceName));
	}
	
	
	//キャラ退場
	private void delCharatter(string pPara)
	{
		Debug.Log("キャラ退場:" + pPara);
		
		// Only the text after the first '=' is used, as "<face>_<name>". A name with no matching
		// child is just removed from the table.
		string[] lTextArray = pPara.Split('=');
		string[] lInfo = lTextArray[1].Split('_');
		string aChara = lInfo[1].Trim();
		mCharacter.Remove(aChara);
		Debug.Log("aChara:" + aChara);
		Transform lCharaTrans = this.gameObject.transform.FindChild(aChara);
		if(lCharaTrans != null)
		{
			GameObject lObj = lCharaTrans.gameObject;
			// #キャラ退場
			iTween.FadeTo(lObj, iTween.Hash("time", FADE_TIME, "alpha", 0));
			Destroy(lObj, FADE_TIME);			
		}
	}
	
	// キャラが入る前提での処理。
	private void changeFaceAction(string pPara)
	{
		Debug.Log("表情変更 ONLY" + pPara);
		
		string[] lTextArray = pPara.Split(',');
		string[] lKeyVal = lTextArray[0].Split('=');
		// Uses the value of the first pair as a "<face>_<name>" key.
		changeFace(lKeyVal[1]);
	}

	// キャラが入る前提での処理。
	private void changeFace(string pPara)
	{
		Debug.Log("表情変更: " + pPara);
		
		bool isBattleStatus = false;
		if(isBattleStatus)
		{
			return;
		}
		
		string[] lInfo = pPara.Split('_');
		string aName = string.Empty;
		string aTPath = string.Empty;
		// Code "10" marks a costumed character, which has no face layer, so nothing changes.
		if(lInfo[0].Trim() == "10")
		{
			return;	//服を着替えたとき
		}
		else
		{
			aName = lInfo[1].Trim();
			int lCharaId = mStoryManager.getCharacterIdFromName(aName);
			
			aTPath = lCharaId + "/" + pPara.Trim();
		}
			
		Debug.Log("aName: " + aName + " aTPath: " + aTPath);
		GameObject lBaseObj = this.gameObject.transform.FindChild(aName).gameObject;
		// Only bodies with a child (the face layer from setCharacter) reload; monsters and
		// costumed characters have none. The character must be on screen, or FindChild returns
		// null and this throws.
		if(lBaseObj.transform.childCount > 0)
		{
			GameObject lChildObj = lBaseObj.transform.FindChild(aName+"_face").gameObject;
			StartCoroutine(loadListAsset(lChildObj.GetComponent<SpriteRenderer>(), "ScenarioCharacters", aTPath));
		}
	}
	// キャラが入る前提での処理。
	private void _changeFace(string pPara)
	{
		Debug.Log("表情変更" + pPara);
		
		string[] lInfo = pPara.Split('_');
		string aName = string.Empty;
		string aTPath = string.Empty;
		aName = lInfo[1];
		int lCharaId = mStoryManager.getCharacterIdFromName(aName);
		aTPath = lCharaId + "/" + pPara;
		 
		GameObject lBaseObj = this.gameObject.transform.FindChild(aName).gameObject;
		// Loads synchronously from Resources under "Textures/" and sets the body sprite itself;
		// this needs at least one sprite at that path.
		Sprite[] lSprite = getSprite(aTPath);
		lBaseObj.GetComponent<SpriteRenderer>().sprite = lSprite[0];
	}
	
	//効果インフォ追加
	private void setTexture(string pPara)
	{
		Debug.Log(pPara);
		// Pairs are name, sprite path and position "x|y|z"; the image gets the default scale and a
		// null directory. Add throws if the name is already shown.
		string[] lTextArray = pPara.Split(',');
		string aName = string.Empty;
		string aTPath = string.Empty;
		string aPosi = string.Empty;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// 名前取得
				aName = lKeyVal[1];
			}
			
			if(i == 1)
			{
				// テクスチャパス
				aTPath = lKeyVal[1];
			}
			
			if(i == 2)
			{
				// 座標空間
				aPosi = lKeyVal[1];
			}
		}
	
		// リストに追加
		mTextures.Add(aName, getGameObject(aName, aTPath, aPosi));
	}
	
	//効果インフォ削除
	private void delTexture(string pPara)
	{
		Debug.Log(pPara);
		string[] lTextArray = pPara.Split('=');
		// Removes the image by the text after '='. The child must exist, since FindChild returning
		// null makes the next access throw.
		mTextures.Remove(lTextArray[1]);
		Destroy(this.gameObject.transform.FindChild(lTextArray[1]).gameObject);
	}
		
	//効果音設定
	private void setSE(string pPara)
	{
		Debug.Log(pPara);
		string[] lPara = pPara.Split(',');
		string aType = string.Empty;
		int aNum = 0;
		for(int i=0; i<lPara.Length; i++)
		{
			// Key=Valueの形式。
			string[] lKeyVal = lPara[i].Split('=');
			if(i == 0)
			{
				aType = lKeyVal[1];
			}
			
			if(i == 1)
			{
				aNum = int.Parse(lKeyVal[1]);
			}
		}
		
		// Type "通常" plays through playSE with 1.0 as the second argument; any other type goes to
		// playSEBATTLE with the same number.
		if(aType == "通常")
		{
			mAudioCtrl.playSE(aNum, 1.0f);
		}else{
			mAudioCtrl.playSEBATTLE(aNum);
		}
	}

	//BGM変更
	private void changeBGM(string pPara)
	{
		Debug.Log("pPara:" + pPara);
		// Needs an integer after the first '_'. For example, "bgm_4" asks getBGMNumber(4) for the
		// track number that playBGM receives.
		string[] lPaths = pPara.Split('_');
		foreach (string aPath in lPaths) 
		{
			Debug.Log("path:"+aPath);
		}
		int aNum = mStoryManager.getBGMNumber(int.Parse(lPaths[1]));
		
		mAudioCtrl.playBGM(aNum);	
		Debug.Log(pPara);
	}
	
	//BGM変更
	private void changeBGM(int pBGMId)
	{
		Debug.Log("set"+pBGMId);
		mAudioCtrl.playBGM(pBGMId);	
	}

	//キャラクター縦揺れ
	private void moveCharacterVertical(string pPara)
	{
	}
	
	//キャラクター横揺れ
	private void moveCharacterHorizontal(string pPara)
	{
	}
		
	//画像を揺らす＊演出エフェクトです
	private void shakeTexture(string pPara)
	{
		Debug.Log("揺らす:" + pPara);
		
		string[] lTextArray = pPara.Split(',');
		string aType = string.Empty;
		string aName = string.Empty;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// 対象
				aType = lKeyVal[1];
			}
			
			if(i == 1)
			{
				// 名前
				aName = lKeyVal[1];
			}
		}
		
		// Target "背景" shakes the background. Target "キャラ" shakes the named on-screen character,
		// along with its face child.
		if(aType == "背景")
		{
			execShake(_Background.gameObject);
		}
		if(aType == "キャラ")
		{
			execShake( mCharacter[aName] as GameObject);
		}
	}
	
	// 揺らす
	private void execShake(GameObject pObject)
	{
		Vector3 lBasePosi = pObject.transform.position;
		
		// Shakes by up to 1 unit on x and y for 0.5 seconds, a fixed time rather than SHAKE_TIME.
		iTween.ShakePosition(pObject, new Vector3(1.0f,1.0f,0), 0.5f);
	}
	
	// 縦揺れ
	private void execShakeVertical(GameObject pObject)
	{
		iTween.ShakePosition(pObject, new Vector3(0,0.5f,0), SHAKE_TIME); 
	}
	// 横揺れ
	private void execShakeHorizontal(GameObject pObject)
	{
		iTween.ShakePosition(pObject, new Vector3(0.5f,0,0), SHAKE_TIME); 
	}
	// 横揺れ
	private void execHopHorizontal(GameObject pObject)
	{
		Vector3[] lPath = new Vector3[6];
		// Path points come from the position at call time: right 0.5, back, left 0.5, back, right
		// 0.5, back, covered at linear speed in SHAKE_TIME.
		lPath[0] = pObject.transform.position + new Vector3(0.5f, 0, 0);
		lPath[1] = pObject.transform.position;
		lPath[2] = pObject.transform.position + new Vector3(-0.5f, 0, 0);
		lPath[3] = pObject.transform.position;
		lPath[4] = pObject.transform.position + new Vector3(0.5f, 0, 0);
		lPath[5] = pObject.transform.position;
		
		iTween.MoveTo(pObject, iTween.Hash("time", SHAKE_TIME, "path", lPath, "easetype", iTween.EaseType.linear));
	}

	// 縦揺れ
	private void execHopVertical(GameObject pObject)
	{
		Vector3[] lPath = new Vector3[2];
		// One hop 0.5 up and back over SHAKE_TIME, with cubic ease in and out.
		lPath[0] = pObject.transform.position + new Vector3(0, 0.5f, 0);
		lPath[1] = pObject.transform.position;
		
		iTween.MoveTo(pObject, iTween.Hash("time", SHAKE_TIME, "path", lPath, "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	
	// 揺らす
	private void vibrate(string pPara)
	{
		Debug.Log("Vibrate:" + pPara);
		// The parameter is only logged; every call vibrates the same way.
		Handheld.Vibrate();
	}
	
	//フェード＊演出エフェクトです
	private void changeScene(string pPara)
	{
		Debug.Log("シーン変更:" + pPara);
		
		// Pairs are type and duration in seconds. Types other than the three below do nothing.
		string[] lTextArray = pPara.Split(',');
		string aType = string.Empty;
		float aSpeed = 0;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// 種類
				aType = lKeyVal[1];
			}
			
			if(i == 1)
			{
				// 速度
				aSpeed = float.Parse(lKeyVal[1]);
			}
		}

		if(aType == "ホワイトアウト")
		{
			execScreenOut(Color.white, aSpeed);
		}
		if(aType == "ブラックアウト")
		{
			execScreenOut(Color.black, aSpeed);
		}
		if(aType == "解除")
		{
			execScreenOff(aSpeed);
		}
		
		
	}
	
	private void execScreenOut(Color pColor, float pSpeed)
	{
		// Forces full alpha, then FadeFrom animates from alpha 0 up to this solid color over
		// pSpeed seconds, covering the scene.
		pColor.a = 1;
		_Screen.color = pColor;
		_Screen.GetComponent<Renderer>().material.color = pColor;
		
		iTween.FadeFrom(_Screen.gameObject, 0, pSpeed);
	}

	private void execScreenOff(float pSpeed)
	{
		// Fades the cover back to alpha 0 over pSpeed seconds.
		iTween.FadeTo(_Screen.gameObject, 0, pSpeed);
	}
	
	// 画像をフラッシュさせます
	private void flashTexture(string pPara)
	{
		Debug.Log("フラッシュ:" + pPara);
		
		// Pairs are target, toggle count, seconds per toggle, and a character name used with the
		// "キャラ" target.
		string[] lTextArray = pPara.Split(',');
		string aType = string.Empty;
		int aCount = 0;
		float aSpeed = 0;
		string aName = string.Empty;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// 対象
				aType = lKeyVal[1];
			}
			
			if(i == 1)
			{
				// フラッシュ回数
				aCount = int.Parse(lKeyVal[1]);
			}
			
			if(i == 2)
			{
				// フラッシュスピード
				aSpeed = float.Parse(lKeyVal[1]);
			}
			
			if(i == 3)
			{
				// 名前指定
				aName = lKeyVal[1];
			}
		}
		
		if(aType == "背景")
		{
			//背景オブジェクト
			StartCoroutine(execFlash(_Background.gameObject, aCount, aSpeed));
		}
		
		if(aType == "キャラ")
		{
			StartCoroutine(execFlash( mCharacter[aName] as GameObject, aCount, aSpeed));
		}
	}
	
	private IEnumerator execFlash(GameObject pObject, int pCnt, float pSpeed)
	{
		int childCount = pObject.transform.childCount;
		// With children, only the children flash and the parent keeps its color; without children,
		// execFlashObj flashes the object itself.
		if(childCount > 0)
		{
			Color[] aColor = new Color[childCount];
			GameObject[] objs = new GameObject[childCount];
			for(int i=0; i<childCount; i++)
			{
				GameObject obj = pObject.transform.GetChild(i).gameObject;
				objs[i] = obj;
				aColor[i] = obj.GetComponent<SpriteRenderer>().color;
			}
			bool[] aFlash = new bool[childCount];
			for(int i=0; i<childCount; i++)
			{
				aFlash[i] = true;
			}
			
			// Every pSpeed seconds each child toggles between grey and white. With pCnt 3 that is
			// grey, white, grey, and after 3 × pSpeed seconds the saved colors come back.
			for(int i=0; i<pCnt; i++)
			{
				yield return new WaitForSeconds(pSpeed);
				for(int j=0; j<childCount; j++)
				{
					Debug.Log("objs["+j+"]:"+objs[j].name);
					if(aFlash[j])
					{
						objs[j].GetComponent<SpriteRenderer>().color = Color.gray;
					}else{
						objs[j].GetComponent<SpriteRenderer>().color = Color.white;
					}
					aFlash[j] = !aFlash[j];
				}
			}

			for(int j=0; j<childCount; j++)
			{
				objs[j].GetComponent<SpriteRenderer>().color = aColor[j];
			}
		}else{
			StartCoroutine(execFlashObj(pObject, pCnt, pSpeed));
		}
		yield return null;
	}
	
	private IEnumerator execFlashObj(GameObject pObject, int pCnt, float pSpeed)
	{
		Color aColor = pObject.GetComponent<SpriteRenderer>().color;
		bool aFlash = true;
		for(int i=0; i<pCnt; i++)
		{
			yield return new WaitForSeconds(pSpeed);
			if(aFlash)
			{
				pObject.GetComponent<SpriteRenderer>().color = Color.gray;
			}else{
				pObject.GetComponent<SpriteRenderer>().color = Color.white;
			}
			aFlash = !aFlash;
		}
		pObject.GetComponent<SpriteRenderer>().color = aColor;
	}
	
	//ストーリー分岐
	
	// 分岐を表示。
	private void setBranch(string pPara)
	{
		// 既存のストーリー選択肢を削除
		mBranchsObject = new Hashtable();
		// New tables replace the old ones; buttons are destroyed only in actionBtnBranch.
		mBranchsJump = new Hashtable();
		
		// 分岐処理状態フラグ
		mFlgBranch = true;
		
		// Each pair is "label=jump target". Update still sets mFlgStep after this command, so
		// following lines keep running until one waits, and screen taps stay ignored until a
		// button is chosen.
		Debug.Log(pPara);
		string[] lTextArray = pPara.Split(',');
		string aLabel = string.Empty;
		string aJump = string.Empty;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			
			aLabel = lKeyVal[0];
			aJump = lKeyVal[1];
			
			string lName = "BtnBranch"+i;
			
			mBranchsObject.Add(lName, getButtonObject(lName, aLabel, i));
			mBranchsJump.Add(lName, aJump);
		}
		_BtnBranchGroup.GetComponent<BRGrid>().Reposition();
	}
	
	private GameObject getButtonObject(string pName, string pLabel, int pIndex)
	{
		GameObject lObj = Instantiate(_BtnBranch) as GameObject;
		lObj.SetActive(true);
		lObj.name = pName;
		lObj.transform.parent= _BtnBranchGroup.transform;
		
		// The label goes on child 0's TextMesh; the BoxCollider and TouchUpCtrl make the clone
		// tappable and route it back to this GameObject.
		lObj.transform.GetChild(0).GetComponent<TextMesh>().text = pLabel;
		
		lObj.AddComponent<BoxCollider>();
		
		
		lObj.AddComponent<TouchUpCtrl>();
		lObj.GetComponent<TouchUpCtrl>()._RecvObject = this.gameObject;
		lObj.GetComponent<TouchUpCtrl>()._RecvMethod = _BtnBranch.name;
		
		return lObj;
	}
	
	// 指定された行にジャンプ。
	private void execJump(string pPara)
	{
		// とりあえず次の箇所からチェック
		string[] lSlice = pPara.Split('=');
		// Trace with the label at line L: stepJump leaves the index at L-1, the next line makes it
		// L, and Update adds one more, so play resumes after the label line.
		stepJump(lSlice[1]);
		
		mStoryIndex++;
		mFlgStep = true;
		// Also ends any branch state, so screen taps work again.
		mFlgBranch = false;	// 分岐処理状態フラグfalse
	}
		
	private void stepJump(string pName)
	{
		// 指定された位置まで操作。
		for(int i=mStoryIndex; i<mStoryLine.Count; i++)
		{
			// The loop counter only bounds the search; mStoryIndex advances alongside it, starting
			// from the current line and moving forward only.
			string lLine = (string)mStoryLine[mStoryIndex];
			if(lLine.Trim() == pName)
			{
				Debug.Log(lLine.Trim()+":"+pName);
				// Stops one line before the match for the caller's later increment. With no match,
				// the index stays at mStoryLine.Count, and the story ends on the next step.
				mStoryIndex--;
				return;
			}
			mStoryIndex++;
		}
	}
	
	// 動画の再生。
	private void playMovie(string pPara)
	{
		Debug.Log("タイムアウト:" + pPara);
		
		string[] lTextArray = pPara.Split(',');
		string aFile = "Story/";

		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// キーバリューでファイル名取得
				aFile = lKeyVal[1];
			}
		}
		Debug.Log("File:" + aFile);
	}
	
	// フラグによる条件分岐。
	private void checkFlag(string pPara)
	{
		Debug.Log("条件分岐:" + pPara);
		
		string[] lTextArray = pPara.Split(',');
		string aJumpTo = string.Empty;
		string aChkKey = string.Empty;
		string aChkVal = string.Empty;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// ジャンプ先の指定
				aJumpTo = lKeyVal[1];
			}
			
			if(i == 1)
			{
				// フラグの確認
				string[] lInfo = lKeyVal[1].Split('-');
				// The check value "key-value" is split at its first '-', and the text after that
				// becomes the expected value.
				aChkKey = lInfo[0];
				aChkVal = lInfo[1];
				
			}
		}
		
		// 保存されているフラグと、指定されたフラグを判定。
		bool flgMatch = false;
		// The match compares both key and value as strings.
		foreach(DictionaryEntry lEntry in mFlagList)
		{
			Debug.Log("ChkFlagList:" + lEntry.Key+"="+lEntry.Value);
			Debug.Log("ChkFlagList:" + aChkKey + "=" + aChkVal);
			if(aChkKey == lEntry.Key.ToString() && aChkVal == lEntry.Value.ToString())
			{
				flgMatch = true;
			}
		}
		
		// 保存されているフラグと指定フラグが一致する場合は、指定された行にステップジャンプする。
		if(flgMatch)
		{
			// After this, Update's increment lands on the label line itself, so the label line is
			// the next one processed. With no match, play continues with the next line.
			stepJump(aJumpTo);
		}
	}
	
	// ストーリーイベントでのフラグを保存しておく。
	private void setFlag(string pPara)
	{
		Debug.Log("フラグ:" + pPara);
		
		string[] lTextArray = pPara.Split(',');
		string aFlagKey = string.Empty;
		string aFlagVal = string.Empty;;
		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// Parameters are key then value. The key must be new for this story, since
				// Hashtable.Add throws on duplicates.
				aFlagKey = lKeyVal[1];	//キー
			}
			
			if(i == 1)
			{
				aFlagVal = lKeyVal[1];	//バリュー
			}
		}
		
		mFlagList.Add(aFlagKey, aFlagVal);
		
		foreach(DictionaryEntry lEntry in mFlagList)
		{
			Debug.Log("SetFlagList:" + lEntry.Key+"="+lEntry.Value);
		}
	}
	
	// 指定秒数の間、画面タップを受け付けない。
	private IEnumerator timeout(string pPara)
	{
		Debug.Log("タイムアウト:" + pPara);
		
		string[] lTextArray = pPara.Split(',');
		float aTime = 0.0f;

		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// キーバリューで残り時間取得
				aTime = float.Parse(lKeyVal[1]);
			}
		}
		// Taps are blocked for aTime seconds, then the tap area comes back even if something else
		// hid it meanwhile.
		_BtnScreen.SetActive(false);
		yield return new WaitForSeconds(aTime);
		_BtnScreen.SetActive(true);
	}		
	
	 // テキストウィンドウ表示／非表示
	private void viewTextWindow(string pPara)
	{
		Debug.Log("テキストウィンドウ:" + pPara);
		
		string[] lTextArray = pPara.Split(',');
		string aType = string.Empty;

		for(int i=0; i<lTextArray.Length; i++)
		{
			string[] lKeyVal = lTextArray[i].Split('=');
			if(i == 0)
			{
				// 表示／非表示
				aType = lKeyVal[1];
			}
		}
		// Any value other than "表示" hides the message board.
		if(aType == "表示")
		{
			_MessageBoard.SetActive(true);
		}else{
			_MessageBoard.SetActive(false);
		}
	}
	#endregion
	
	#region for storyImage
	private IEnumerator startLoad() {
		// 描画の必要な読み込み
		loadingAsset = true;
		if(pSpriteList == null) {
			loadingAsset = false;
			yield break;
		}
		// Requests run strictly one after another; requests added while a load is in progress join
		// this same loop.
		while (pSpriteList.Count > 0) {
			yield return StartCoroutine(loadAssetBundle(pSpriteList[0], pDirectoryList[0], pFilePathList[0]));
			pSpriteList.Remove(pSpriteList[0]);
			pDirectoryList.Remove(pDirectoryList[0]);
			pFilePathList.Remove(pFilePathList[0]);
		}
		loadingAsset = false;
	}
	
	private IEnumerator loadListAsset(SpriteRenderer pSprite, string pDirectory, string pFilePath) {
		// リスト登録
		if (pFilePath == null || pFilePath.Length == 0) {
			// A null or empty path queues nothing, so the sprite stays blank.
			yield break;
		} else {
			Debug.LogWarning(pDirectory+";"+pFilePath);
			// Enqueuing finishes during the StartCoroutine call itself, before the caller's next
			// line runs.
			pSpriteList.Add(pSprite);
			pDirectoryList.Add(pDirectory);
			pFilePathList.Add(pFilePath);
		}
		yield break;
	}
	

	/// <summary>
	/// Sets the flag loadAssetBundle waits on; loadAssetBundle hands this GameObject to
	/// LoadAssetBundle.
	/// </summary>
	public void completeAssetBundle(){
		loadAssetFlg = true;
	}
	
	private IEnumerator loadAssetBundle(SpriteRenderer pSprite, string pDirectory, string pFilePath) {
		Debug.Log("directoryPath:" + pDirectory + " filePath:" + pFilePath);
		
		DLManager mDLManager = Singleton<DLManager>.GetInstance();
		string path = mDLManager.getFilePath(pDirectory, pFilePath);
		
		AssetBundleLoadCtrl assetCtrl = AssetBundleLoadCtrl.Instance; 

		// Waits while the shared loader is busy elsewhere, then clears the flag just before
		// starting, so an earlier completion cannot end this wait.
		while (assetCtrl.LoadAssetFlg) {
			yield return null;
		}
		loadAssetFlg = false;

		assetCtrl.LoadAssetBundle(path, this.gameObject);

		// Ends on either completion or the loader's error flag; on error with no bundle, the
		// sprite is left unchanged.
		while(!loadAssetFlg && !AssetBundleLoadCtrl.Instance.errorFlg) {
			yield return null;
		}

		// テクスチャをセット
		if (assetCtrl.mAssetBundle != null) {
			pSprite.sprite = (Sprite)assetCtrl.mAssetBundle.mainAsset;
		}

		// 開放
		assetCtrl.assetUnLoad(false);
		
		// The next load to complete, whichever request it was, releases waiting face objects.
		if(!isBodyLoaded)
		{
			Debug.Log("BODY LOADING COMPLETE!");
			isBodyLoaded = true;
		}
	}

	private Sprite[] getSprite(string pPath)
	{
		string aPath = "Textures/" + pPath;
		return Resources.LoadAll<Sprite>(aPath);
	}
	#endregion
	
	#region for gameObject
	private Vector3 getVector3(string pPosi)
	{
		// Expects "x|y|z". For example, "0|-1.5|0" gives (0, -1.5, 0); float.Parse uses the
		// current culture.
		string[] aAry = pPosi.Split('|');
		return new Vector3(float.Parse(aAry[0]), float.Parse(aAry[1]), float.Parse(aAry[2]));
	}
	
	private GameObject getGameObject(string pName, string pPath, string pPosi, string pScale="1|1|1", string pDirectory=null)
	{
		GameObject lObj = new GameObject();
		lObj.name = pName;
		// Parented to this object under pName, which lets FindChild(pName) look it up later. The
		// position is set in world space.
		lObj.transform.parent = this.gameObject.transform;
		Vector3 lPosi = getVector3(pPosi);
		
		lObj.transform.position = lPosi;
		lObj.transform.localScale = getVector3(pScale);
		
		lObj.AddComponent<SpriteRenderer>();
		StartCoroutine(loadListAsset(lObj.GetComponent<SpriteRenderer>(), pDirectory, pPath));
		return lObj;
	}
	
	// 衣装なしの場合顔表情をレイヤー化するのにいる
	private GameObject getFace(string pName, string pFace, string pPath)
	{
		GameObject lObj = new GameObject();
		lObj.name = pName + "_face";
		lObj.AddComponent<SpriteRenderer>();
		// Created unparented and inactive; setCharacter parents it to the body. It is shown once
		// isBodyLoaded is true, so a face does not appear without its body.
		lObj.SetActive(false);
		
		StartCoroutine(loadListAsset(lObj.GetComponent<SpriteRenderer>(), "ScenarioCharacters", pPath));
		StartCoroutine(setFaceObjCoroutine(lObj));
		return lObj;
	}
	
	private IEnumerator setFaceObjCoroutine(GameObject aObj)
	{
		while(!isBodyLoaded)
		{
			Debug.Log("WAITING FOR BODY LOADED");
			yield return null;
		}
		aObj.SetActive(true);
		Debug.Log("SHOW FACE!");
	}
	
	// ステージ終了（次のストーリーかゲームメインに飛ばす）
	private void endStory()
	{	
		if (storyDebug)
		{
			// In debug mode the story ID moves to the next number, so storyId must hold integer
			// text.
			int storyIdInt = int.Parse(storyId);
			Debug.Log("storyIdInt:" + storyIdInt);
			storyIdInt++;
			Debug.Log("storyIdInt:" + storyIdInt);
			storyId = storyIdInt.ToString();
			Debug.Log("storyId:" + storyId);
			
		}
        //裏読み込み
        SingletonMonoBehaviour<BackDownload>.Instance.downloadViewFlg = true;
		// Reached from the end of the script and from the skip button.
		mGameCtrl.loadScene(mNextScene);
	}
	#endregion
	
	#region eventAction
	// スキップ
	public void actionBtnSkip(GameObject pObject)
	{
		// Analytics Tracking
		AnalyticsWrapper.analyticsTrackEvent("Button", "Tapped", "SkipStory", Mathf.RoundToInt(mTimer));
		// Skip can end the story from any line, even mid-typing or mid-branch.
		mAudioCtrl.playSE(1, ConstValues.SOUND_SCENARIO_SE);
		endStory();
	}
	
	// スクリーンを触ったら
	public void actionBtnScreen(GameObject pObject)
	{
		// While choices are shown, screen taps do nothing.
		if(!mFlgBranch)	//分岐じゃなかったら
		{
			if(!mFlgTipping)
			{
				// A first tap during typing only completes the text; a tap after that plays the
				// tap sound and lets Update take the next line.
				mFlgTipping = true;
			}else{
				mAudioCtrl.playSE(1, ConstValues.SOUND_SCENARIO_SE);
				mFlgStep = true;
			}
		}
	}

	// 分岐を触る。
	public void actionBtnBranch(GameObject pObject)
	{
		Debug.Log("Branch:"+pObject.name + ":Jump=>" + mBranchsJump[pObject.name]);
		
		// Every button from the current setBranch is destroyed, not only the chosen one.
		foreach(string lName in mBranchsObject.Keys)
		{
			Destroy(mBranchsObject[lName] as GameObject);
		}
		
		//CheckButtonIndex
		mStoryIndex--;
		// The index has already moved past the last processed line, so it first steps back one to
		// start the search there. stepJump then leaves it at label-1 and this line makes it the
		// label, which becomes the next line processed.
		stepJump((string)mBranchsJump[pObject.name]);
		mStoryIndex++;
		
		mFlgStep = true;
		// Clearing the branch state re-enables screen taps.
		mFlgBranch = false;
	}
	#endregion
}
