/*
 * Fills a character detail panel from one CharacterEntity: level, attack and love texts, gun and
 * skill names and descriptions from static tables, a row of eight heart sprites and an experience
 * bar. It then hands the gun and costume entities to SetGunData and SetCostumeData.
 */
using UnityEngine;


public class SetCharacterData : MonoBehaviour {

	public Sprite[] LOVE_SPRITE;
	public Sprite[] NAME_SPRITE;
	public TextMesh LvText;
	public TextMesh AttackText;
	public TextMesh LoveText;
	public GameObject NowExp;
	public TextMesh GunTypeName;
	public TextMesh GunDiscription;
	public TextMesh SkillTypeName;
	public TextMesh SkillDiscription;
	public SpriteRenderer nameSprite;
	public SetGunData gunData;
	public SetCostumeData cosData;
	private GameObject[] loveHearts = new GameObject[8];


	public void setCharacterData (CharacterEntity chara) {
	
		//名前画像の設定
		nameSprite.sprite = NAME_SPRITE[(int)chara.mCharactersId - 1];

		// Level and love are shown against fixed caps of 99 and 30 written into the text.
		LvText.text = chara.tCharactersLevel+ "/" + 99;
		AttackText.text = chara.tCharactersAttack.ToString ();
		LoveText.text = chara.tCharactersLoveLevel + "/" + 30;
		
		// Gun type and character ids are 1-based indexes into the static tables, so id 1 reads
		// element 0.
		GunTypeName.text = GunEntity.guntypeName [chara.mCharactersMGunTypesId-1];
		GunDiscription.text = GunEntity.gunTypeDescription [chara.mCharactersMGunTypesId-1];
		
		
		SkillTypeName.text = CharacterEntity.skillName [chara.mCharactersId-1];
		SkillDiscription.text = CharacterEntity.skillDescription [chara.mCharactersId-1];

		// Love experience is scaled to a 0 to 8 heart count, so 45 of 90 gives 4.0. With a max of
		// 0, the float division gives infinity or NaN instead of throwing.
		float imageNum = (((float)chara.tCharactersLoveExp / (float)chara.mLoveLevelsMaxExp)*8);
		Debug.Log (imageNum.ToString());
		// Makes new heart objects on each call, removing the ones from the previous call.
		for (int i = 0; i < 8; i++) {
			if (loveHearts [i] != null) {
				Destroy (loveHearts [i]);
			}
			GameObject loveGrl = new GameObject ();
			loveHearts [i] = loveGrl;
			loveGrl.AddComponent<SpriteRenderer> ();
			loveGrl.name = "LoveExp";
			loveGrl.transform.parent = LoveText.transform.parent;
			loveGrl.transform.localPosition = new Vector3(2.2f + i*0.5f,0,-0.1f);
			loveGrl.layer = LoveText.gameObject.layer;
			// Heart i is full when at least 1 remains past i and half when at least 0.5 remains;
			// otherwise it is empty. With imageNum 4.6, hearts 0 to 3 are full, heart 4 is half
			// and hearts 5 to 7 are empty.
			if ((imageNum - i) >= 1){
				loveGrl.GetComponent<SpriteRenderer> ().sprite = LOVE_SPRITE [0];
			} else if ((imageNum - i) >= 0.5f){
				loveGrl.GetComponent<SpriteRenderer> ().sprite = LOVE_SPRITE [1];
			} else {
				loveGrl.GetComponent<SpriteRenderer> ().sprite = LOVE_SPRITE [2];
			}
		}
		// A zero max or zero experience gives an empty bar. Otherwise the bar's x scale is the
		// fraction, so 30 of 120 gives 0.25.
		if (chara.mCharacterLevelsMaxExp == 0 || chara.tCharactersExp == 0) {
			NowExp.transform.localScale = new Vector3 (0, 1, 1);
		} else {
			NowExp.transform.localScale = new Vector3 ((float)chara.tCharactersExp / (float)chara.mCharacterLevelsMaxExp, 1, 1);
		}
		gunData.setGuneView (chara.gunEntity);
		cosData.setCosData (chara.costumeEntity);
	}
}
