/*
 * Receives button events from the battle UI and forwards them to the team or fever controls. Each
 * handler first checks the pause state, then the command's own conditions, and forwards nothing
 * once the battle is over.
 */
using UnityEngine;

public class BattleGameCtrl : MonoBehaviour {

	// ゲームスキーム
	public Camera _GameCamera;
	public GameObject _BattleCamera;
	public TeamGirlsCtrl _teamGirlsCtrl;
	// ゲームマネージャー
	public BattleGameManager _battleGameManager;
	// UIのコントローラ
	public BattleUICtrl _battleUICtrl;

	// ゲームレベル
	public bool isDebugMode;
	public bool isBgChangeMode;
	public BattleGameManager.GAME_LEVEL debugLevel = BattleGameManager.GAME_LEVEL.NORMAL;

	/** ボタン操作ができるかを示すフラグ */
	public bool isBtnActive = true;//初期値はtrue
	
	// Use this for initialization
	void Start () {
		if(_battleUICtrl == null)//キャッシュが切られている場合
		{
			_battleUICtrl = GetComponent<BattleUICtrl>();//キャッシュを生成
		}
	}

	// バトルカメラの表示切替
	public void setBattleCamera(bool setFlag)
	{
		_BattleCamera.SetActive(setFlag);
	}

	// バトル中にボタンが押された
	public void actionBattleCommand(GameObject pButtonObject)
	{
		// Commands are dropped while paused or while the skill team is being edited.
		if(_battleUICtrl.isPaused) 
		{
			return;//ポーズ中は何もしない
		}
		
		if(_teamGirlsCtrl.isSKillTeamEdit) 
		{
			return;
		}
		touchBegan(pButtonObject);
	}
	
	// フィーバーに入る
	public void actionStartFever(GameObject pButtonObject)
	{
		Debug.Log("pButtonObj: " + pButtonObject);
		if(_battleUICtrl.isPaused) 
		{
			return;
		}

		if( !_battleGameManager._feverManager.isFeverReady) 
		{
				return;
		}

		// Only these three object names start fever, and only when the fever gauge is ready.
		if(pButtonObject.name == "FeverLabel"
			|| pButtonObject.name == "Gauge"
			|| pButtonObject.name == "Boy_pnl")
		{
			if(!_battleGameManager.isGameOver) //ゲーム中ならば
			{
				_battleGameManager._feverManager.startFeverMode(); //フィーバー突入
			}
		}
	}
	
	// スキルが押された
	public void actionSkill(GameObject pButtonObject)
	{
		if(_battleUICtrl.isPaused) 
		{
			return;//ポーズ中は何もしない
		}

		// isBtnActive gates skills only; normal commands and fever ignore it.
		if(!isBtnActive) 
		{
			return;//ボタン操作ができない場合は何もしない
		}

		// Skills accept either the panel or the character object, matched by tag.
		if(pButtonObject.tag == "Girl_Panel" 
		   || pButtonObject.tag == "Girls")
		{
			if(!_battleGameManager.isGameOver)//ゲーム中ならば
			{
				_teamGirlsCtrl.useSkill(pButtonObject);
			}
		}
	}
	
	
	public void touchBegan(GameObject pButtonObject)
	{
		if(!_battleGameManager.isGameOver)//戦闘が開始されているのなら
		{
			_teamGirlsCtrl.buttonTouchBegan(pButtonObject);
		}
	}
}
