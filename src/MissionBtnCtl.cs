/*
 * Fills a list button from a MissionEntity: always the name, and for a mission (child 0) also wave
 * and stamina counts, a New or Clear badge and one battle icon per stage, marked by how many
 * stages are done. For an area it hides the stamina and battle labels.
 */
using UnityEngine;

public class MissionBtnCtl : MonoBehaviour 
{
	public GameObject _Label; // ミッションのラベル
	public GameObject _LabelStamina; // スタミナのラベル
	public GameObject _ValueStamina; // ミッションのスタミナ数値表示
	public GameObject _LabelBattleNum;
	public GameObject _ValueBattleNum; // 戦闘回数の表示
	public GameObject _NewBadge; // ニューバッチ
	public GameObject _ClearBadge; // クリアバッチ
	public GameObject[] _IconBattle; // バトルアイコン
	public Sprite[] _IconBattleSprite;

	private MissionEntity mMission;

	public MissionEntity getMittion()
	{
		return mMission;
	}

	
	public void initValue( MissionEntity pMission ) 
	{
		mMission = pMission;

		_Label.GetComponent<TextMesh>().text = pMission.name; //ミッション名の表示

		_ClearBadge.SetActive(false);
		_NewBadge.SetActive(false);
		
		if( pMission.child == 0 ) // child が０の場合は、ミッション
		{
			_ValueBattleNum.GetComponent<TextMesh>().text = pMission.waveNum.ToString();
			_ValueStamina.GetComponent<TextMesh>().text = pMission.stamina.ToString();
			_LabelBattleNum.SetActive(true);
			_LabelStamina.SetActive(true);

			
			//New判定
			if(pMission.badge==0){
				_NewBadge.SetActive(true);
				_ClearBadge.SetActive(false);
			}
			
			//クリア判定
			if(pMission.totalStage==pMission.stageNum){
				_ClearBadge.SetActive(true);
				_NewBadge.SetActive(false);
			}
			
			//戦闘回数算出
			for(int i=0; i<pMission.totalStage; i++ )
			{
				_IconBattle[i].SetActive(true);
		 		_IconBattle[i].GetComponent<SpriteRenderer>().sprite = _IconBattleSprite[0];
				// Example: totalStage 4 and stageNum 2 give icons 0 and 1 the second sprite and
				// icons 2 and 3 the first; _IconBattle needs at least totalStage entries.
				if( pMission.stageNum > i)
				{
					 _IconBattle[i].GetComponent<SpriteRenderer>().sprite = _IconBattleSprite[1];

				}
			}
		}
		else  // child が１の場合は、エリア
		{
	
			_LabelBattleNum.SetActive(false);
			_LabelStamina.SetActive(false);
		}

	}
}
