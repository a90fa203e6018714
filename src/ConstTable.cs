using UnityEngine;

public class ConstTable : MonoBehaviour 
{
	// シーン名
	public static string SCENE_SPLASH = "Sc01Splash";		// スプラッシュ
	public static string SCENE_TITLE = "Sc02Title";			// タイトル画面
	public static string SCENE_HOME = "Sc03Home";				// ホーム
	public static string SCENE_MISSION = "Sc04Mission";		// ミッション
	public static string SCENE_BATTLE = "Sc05Battle";			// バトル
	public static string SCENE_RESULT = "Sc06Result";			// リザルト
	public static string SCENE_DEMO = "Sc03Demo";				// デモ用シーン
	
	// 魔砲少女
	public enum CharaType //m_characters.id
	{
		emika = 0,				//江美花
		serina = 1,				//世利名
		yuri = 2,				//沙友理
		sakura = 3,				//咲良
		mizuki = 4,				//実希
		ren = 5,				//漣
	}
	
	// 銃
	public enum GunType //m_guns.type
	{
		MACHINEGUN = 0,			//マシンガン
		RIFLE = 1,				//ライフル
		SHOTGUN = 2,			//ショットガン
		BAZOOKA = 3,			//バズーカ
		FRAME = 4,				//特殊フレーム
		DUALGUNS = 5,			//二丁拳銃
	}
	
	//シナリオ
	public enum StoryType //m_stories.type
	{
		Begin = 0,				//開始前
		End = 1,				//終了後
	}
}
