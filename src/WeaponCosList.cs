/*
 * Fills a RotateCtrl carousel with the costumes the player owns for one character. The carousel is
 * padded with placeholders up to the character's master costume count. Saves the costume picked by
 * the TargetCostumeData trigger.
 */
using UnityEngine;
using System.Collections;

public class WeaponCosList : MonoBehaviour {
	
	public GameObject icon;
	
	private CharacterEntity mChara;
	
	private CostumeEntity[] mCos;  // キャラのIDで使えるコスチュームを入れる
	private CostumeEntity[] HaveCos;
	
	public GameObject CosList;  // 生成されるオブジェ全体のべジェルで保存
	
	public RotateCtrl mRotate; // このオブジェのRotateCtrlを参照
	
	public TargetCostumeData target;
	
	public int CountMax;
		
	private void saveCostume () { // 肯定ボタンで呼び出して、コスチュームを更新
		
		// Saves only when the picked costume differs from the worn one; otherwise the parent
		// simply goes back.
		if (target.selectCostume.mCostumesId != mChara.costumeEntity.mCostumesId) {
			
			mChara.costumeEntity = target.selectCostume;
			
			CharacterEntity[] _mChara = new CharacterEntity[1];
			_mChara [0] = mChara;
			
			// ローカルデータベース保存
			AlertViewCtrl.Instance.OpenNetWorkWindw ();
			// Saves to the local database first, then to the API; OnCompleteCharacter notifies the
			// parent once the API answers.
			DatabaseThread.Instance.CharacterUpdate (_mChara);
			
			// APIデータベース保存
			BGApi_character.Instance.CharacterUpdate (_mChara, OnCompleteCharacter);
			
		} else {
			transform.parent.SendMessage ("actionBackBtn");
		}
	}
	
	void OnCompleteCharacter (System.Collections.IDictionary idic) {
		
		transform.parent.SendMessage ("setChangeCharacter", mChara);
		transform.parent.SendMessage ("actionBackBtn");
		CharacterEntity[] _mChara = new CharacterEntity[1];
		_mChara[0] = new CharacterEntity();
		_mChara[0].Clone (mChara);
		
		AlertViewCtrl.Instance.CloseWindow();
	}
	
	private void setCharacter ( CharacterEntity chara ) { // 親オブジェから呼び出す
		
		// The target trigger stays off while icons are built and positioned, so setup cannot
		// select a costume.
		target.GetComponent<Collider>().enabled = false;
		
		mChara = new CharacterEntity ();
		mChara.Clone (chara);				// 渡されたキャラの情報をコピーする
		DataCtrl mDataCtrl = new DataCtrl ();
		HaveCos = mDataCtrl.getCostumeList (string.Empty);				// もっているすべてのコスチュームエンティティを取得
		CostumeEntity[] HaveType = mDataCtrl.getCharacterMasterList ( chara.mCharactersId );
	
		// Number of carousel slots: one per master costume of this character.
		CountMax = HaveType.Length;
		
		int dataCount = 0;
		int selectNum = 0;
		for(int i=0; i<HaveCos.Length; i ++){
			if(HaveCos[i].mCostumesMCharactersId == chara.mCharactersId ){
				dataCount ++;
			}
		}
		
		mCos = new CostumeEntity[dataCount];
		
		dataCount = 0;
		for(int i = 0; i < HaveCos.Length; i ++){
			if(HaveCos[i].mCostumesMCharactersId == chara.mCharactersId ){
				
				// Index, among the owned costumes, of the one currently worn; the carousel starts
				// there.
				if(HaveCos[i].tCostumesId == chara.costumeEntity.tCostumesId ){
					selectNum = dataCount;
				}
				
				mCos[dataCount] = HaveCos[i];
				
				GameObject obj = (GameObject)Instantiate (icon);
				
				obj.transform.parent = mRotate.transform;
				obj.transform.name = icon.name;
				
				obj.SendMessage("setCos", HaveCos[i]);
								
				// Unity reports trigger contact only when a Rigidbody is involved; kinematic
				// without gravity means physics does not move the icons.
				obj.AddComponent<Rigidbody>();
				
				obj.rigidbody.useGravity = false;
				obj.rigidbody.isKinematic = true;
				
				dataCount ++;
			}
		}
		
		// Placeholders fill the slots of costumes not owned; their colliders are off, so they
		// never trigger a selection.
		if ( CountMax > dataCount ) {
			for ( int i=dataCount; i<CountMax; i ++ ) {
				// 仮のオブジェクトを生成する
				GameObject obj = (GameObject)Instantiate (icon);
				
				obj.transform.parent = mRotate.transform;
				
				obj.GetComponent<Collider>().enabled = false;
			}
		}
		
		
		mRotate.setObj ();
		
		// Only owned icons count toward arrayMax.
		mRotate.arrayMax = dataCount;
		mRotate.setPos (selectNum);
		
		StartCoroutine (setTargetCollider ());
	}
	
	IEnumerator setTargetCollider () {
		
		// Turns the trigger back on once RotateCtrl reports dragCtrl.
		while(!mRotate.dragCtrl){
			yield return 0;
		}
		
		target.GetComponent<Collider>().enabled = true;
	}
	
}
