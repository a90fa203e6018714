/**
 * メインダイアログ表示用のコンテンツ
 * シナリオイベント・イベントキャラクター出現時の個別スクリプト
 */
using UnityEngine;
using System.Collections;

public class MainCharacterSpriteCtrl : MonoBehaviour {
	public Sprite[] shadowSprites;
	public Vector3 lockedScale;
	public Vector3 unlockedScale;
	public SpriteRenderer me;
	public SpriteRenderer face;
	public bool flg;
	
	private int mCharactersId;
	private DataCtrl mDataCtrl;
	private ResourcesManager mResourcesManager;


	/// <summary>
	/// Overrides any inspector value of me with this object's own SpriteRenderer.
	/// </summary>
	void Start() {
		me = gameObject.GetComponent<SpriteRenderer>();
	}
	public void setSprite(int pMCharactersId) {
		CharacterDataCtrl mCdc = new CharacterDataCtrl();
		CharacterEntity pCharacter = mCdc.getTCharacterDataFromMCharacterId(pMCharactersId);
		// A value of 0 means locked and shows a silhouette at once; any other value loads the real
		// art asynchronously.
		if(pCharacter.tCharactersUnlocked == 0) {
			showShadow(pMCharactersId);
		}else{
			StartCoroutine(showSpriteCoroutine(pMCharactersId));
		}
	}

	private void showShadow(int pMCharactersId) {
		// Character ids are 1-based: id 1 uses shadowSprites[0].
		me.sprite = shadowSprites[pMCharactersId-1];
		gameObject.transform.localScale = lockedScale;

		face.enabled = false;
	}

	private IEnumerator showSpriteCoroutine(int pMCharactersId) {
		// The id and the data and resource helpers are kept in fields because baseComplete and
		// faceComplete read them later, after each load finishes.
		mCharactersId = pMCharactersId;
		mDataCtrl = new DataCtrl();
		string filePath = mDataCtrl.getScenarioCharacter(mCharactersId); 
		mResourcesManager = ((GameCtrl.GetInstance()).gameObject).GetComponent<ResourcesManager>();
		// The method names baseComplete and faceComplete are passed as strings, so renaming either
		// must be matched in these arguments.
		StartCoroutine(mResourcesManager.loadAssetBundle(me, "ScenarioCharacters", filePath, gameObject, "baseComplete"));
		yield return null;
	}

	private void baseComplete() {
		string faceFilePath = mDataCtrl.getScenarioCharacterBasicFace(mCharactersId);
		// face表情をNormalに戻す
		me.enabled = false;
		StartCoroutine(mResourcesManager.loadAssetBundle(face, 
		                                                 "ScenarioCharacters", 
		                                                 faceFilePath, 
		                                                 gameObject, 
		                                                 "faceComplete"));
	}

	private void faceComplete() {
		face.enabled = true;
		me.enabled = true;
		Vector3 mPosition = mDataCtrl.getCharacterFaceOffset(mCharactersId);
		mPosition.z -= 0.5f;	//face分過去に持ってくる
		face.transform.localPosition = mPosition;
		// Scale switches to unlockedScale only after both layers have loaded.
		me.transform.localScale = unlockedScale;
	}
}
