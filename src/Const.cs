using UnityEngine;

/// <summary>
/// Shared constants for the whole game. Every member is const, so the values are compiled into each
/// caller, and a change reaches a caller only when that caller is rebuilt.
/// </summary>
public class Const
{
	/// <summary>
	/// 暗号化キー
	/// </summary>
	public	const	string	KY		= "YOUR_ENCRYPTION_KEY_32_BYTES_000"; 	/* 32byte */

	/// <summary>
	/// 暗号化初期ベクター(in)
	/// </summary>
	public	const	string	IVIN	= "YOUR_IV_IN_32_BYTES_000000000000";	/* 32byte */

	/// <summary>
	/// 暗号化初期ベクター(out)
	/// </summary>
	public	const	string	IVOUT	= "YOUR_IV_OUT_32_BYTES_00000000000";	/* 32byte */

	/// <summary>
	/// ダウンロードJSON先URL
	/// </summary>
	public	const	string	JSON_URL				= "http://ggg-assets.example/assetdata/DownLoad.php";

	/// <summary>
	/// プラットフォーム(アンドロイドフォルダー):Android
	/// </summary>
	public	const	string	FILE_PLATFORM_ANDROID	= "Android";

	/// <summary>
	/// プラットフォーム(IOSフォルダー):iOS
	/// </summary>
	public	const	string	FILE_PLATFORM_IOS		= "iOS";

	/// <summary>
	/// SwitchCaseで使用(モンスター)
	/// </summary>
	public	const	string	FILE_MONSTERS			= "Monsters";

	/// <summary>
	/// SwitchCaseで使用(銃)
	/// </summary>
	public	const	string	FILE_GUNS				= "Guns";

	/// <summary>
	/// SwitchCaseで使用(キャラクター)
	/// </summary>
	public	const	string	FILE_CHARACTERS			= "Characters";

	/// <summary>
	/// SwitchCaseで使用(衣装)
	/// </summary>
	public	const	string	FILE_COSTUMES			= "Costumes";

	/// <summary>
	/// SwitchCaseで使用(カットイン)
	/// </summary>
	public	const	string	FILE_CUTINS				= "Cutins";
	
	/// <summary>
	/// SwitchCaseで使用(アイコン)
	/// </summary>
	public	const	string	FILE_ICONS				= "Icons";

	/// <summary>
	/// FILE_NAMEの最後に付けられているアイコン
	/// </summary>
	public	const	string	FILE_POST_FIX_ICON		= "icon";

	/// <summary>
	/// FILE_NAMEの最後に付けられているカットイン
	/// </summary>
	public	const	string	FILE_POST_FIX_CUTIN		= "cutin";

	/// <summary>
	/// FILE_NAMEの最後に付けられているSD
	/// </summary>
	public	const	string	FILE_POST_FIX_SD		= "sd";

	/// <summary>
	/// FILE_NAMEの最後に付けられているSD 横アイコン
	/// </summary>
	public	const	string	FILE_POST_FIX_SD_ICON		= "sd_icon";

	/// <summary>
	/// FILE_NAMEの最後に付けられているモンスター
	/// </summary>
	public	const	string	FILE_POST_FIX_MONSTERS	= "monsters";

	/// <summary>
	/// SwitchCaseで使用(シナリオキャラクター)
	/// </summary>
	public	const	string	FILE_SCENARIO_CHARACTERS			= "ScenarioCharacters";

	/// <summary>
	/// SwitchCaseで使用(チャプター背景)
	/// </summary>
	public	const	string	FILE_CHAPTER_BACKGROUND			= "ChapterBackground";

	/// <summary>
	/// SwitchCaseで使用(ステージ背景)
	/// </summary>
	public	const	string	FILE_STAGE_BACKGROUND			= "StageBackground";
	
	/// <summary>
	/// SwitchCaseで使用(アニメーション)
	/// </summary>
	public	const	string	FILE_ANIMATIONS			= "Animations";

	/// <summary>
	/// Save keys. Changing a key string makes data already saved under the old key unreachable.
	/// </summary>
	public	const	string	SetLocalDBCHARACTER		= "SET_LOCALDB_CHARACTER_SAVE";
	public	const	string	SetLocalDBTEAM			= "SET_LOCALDB_TEAM_SAVE";
	public	const	string	SetLocalDBGUN			= "SET_LOCALDB_GUN_SAVE";
	public	const	string	SetLocalDBCOSTUME		= "SET_LOCALDB_COS_SAVE";

	/// <summary>
	/// 初回ダウンロードが(1ステップ)完了したらtrueになります。m_girls.db取得済みの状態。
	/// </summary>
	public	const	string	FirstDownloadComplete	= "FIRST_DOWNLOAD_COMPLETE";

	/// <summary>
	/// 本番URL
	/// </summary>
	public	const	string	BASE_URL				= "http://gungungirls-ap.example/gungungirls/public/";
	/// <summary>
	/// 本番URL
	/// </summary>
	public	const	string	BASE_SCENARIO_URL		= "http://gungungirls-ap.example/gungunscenario/public/";
	/// <summary>
	/// バナー取得URL
	/// </summary>
	public	const	string	BASE_URL_BANNER				= "http://gungungirls-as.example/gungungirls/banner/";

	/// <summary>
	/// ローカルデータベース
	/// </summary>
	public	const	string	LOCAL_DB					= "girls.db";
	/// <summary>
	/// マスターファィル
	/// </summary>
	public	const	string	M_LOCAL_DB					= "m_girls.db";


	/// <summary>
	/// アプリID
	/// </summary>
	public	const	string	APP_ID					= "YOUR_APP_ID";
	
	/// <summary>
	/// コスチュームガチャのURL		/loading/Gacha/COSTUME_GACHA.png
	/// </summary>
	public	const	string	GACHA_COSTUME_URL		= "http://gungungirls-as.example/gungungirls/loading/Gacha/COSTUME_GACHA.png";
	/// <summary>
	/// 通常銃ガチャのURL	 /loading/Gacha/NORMAL_GUN_GACHA.png
	/// </summary>
	public	const	string	GACHA_NORMAL_GUN_URL	= "http://gungungirls-as.example/gungungirls/loading/Gacha/NORMAL_GUN_GACHA.png";
	/// <summary>
	/// レア銃ガチャのURL	 /loading/Gacha/RARE_GUN_GACHA.png
	/// </summary>
	public	const	string	GACHA_RARE_GUN_URL		= "http://gungungirls-as.example/gungungirls/loading/Gacha/RARE_GUN_GACHA.png";
	
	/// <summary>
	/// ソーシャルメディアメッセージ
	/// </summary>
	public	const	string	SOCIAL_MESSAGE			= "がんがんがーるズ！を一緒に楽しもう！招待コードを入力してゲームを始めるとプレゼントがもらえるよ！招待コード:";
	/// <summary>
	/// ソーシャルメディア メールタイトル
	/// </summary>
	public	const	string	SOCIAL_MAIL_TITLE		= "がんがんがーるズ！紹介キャンペーン";
	/// <summary>
	/// ソーシャルメディア メール本文
	/// </summary>
	public	const	string	SOCIAL_MAIL_CONTENT		= "このコードがあると、ゲーム開始後プレゼントがもらえます。";
	/// <summary>
	/// 問い合わせ先URL
	/// </summary>
	public	const	string	SOCIAL_URL_SUPPORT		= "http://support.example/";
	/// <summary>
	/// アプリURL
	/// </summary>
	public	const	string	SOCIAL_URL_ANDROID			= "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID";
	/// <summary>
	/// Store link for iOS, the counterpart of SOCIAL_URL_ANDROID.
	/// </summary>
	public	const	string	SOCIAL_URL_IOS			= "https://itunes.apple.com/jp/app/jin-jino-ju-shou/idYOUR_APP_ID?mt=8";


	/// <summary>
	/// ユーザーID
	/// </summary>
	public	const	string	PREF_KEY_USER_ID					= "prefKeyUserId";
	/// <summary>
	/// UUID
	/// </summary>
	public	const	string	PREF_KEY_UUID						= "prefKeyUuid";
	/// <summary>
	/// 更新情報
	/// </summary>
	public	const	string	PREF_KEY_LAST_MODIFIED				= "prefKeyLastModified";
	/// <summary>
	/// アプリバージョン
	/// </summary>
	public	const	string	PREF_KEY_LAST_VERSION				= "prefKeyLastAppVersion";
	/// <summary>
	/// ツイッター共有ボタン
	/// </summary>
	public	const	string	PREF_KEY_TWITTER_SHARE				= "prefKeyTwitterShare";
	/// <summary>
	/// フェイスブック共有ボタン
	/// </summary>
	public	const	string	PREF_KEY_FACEBOOK_SHARE				= "prefKeyFacebookShare";
	/// <summary>
	/// プレゼントチェック
	/// </summary>
	public	const	string	PREF_KEY_PRESENT_CHECK				= "prefKeyPresentCheck";
	/// <summary>
	/// ガチャ画面の最後に回したガチャのタイプ
	/// 0-空(初めて開いた状態), 1-衣装ガチャ, 2-通常銃ガチャ, 3-レア銃ガチャ
	/// </summary>
	public	const	string	PREF_KEY_GACHA_GET_BULB				= "prefKeyGachaGetBulb";
	/// <summary>
	/// 取得した銃のID
	/// </summary>
	public	const	string	PREF_KEY_GACHA_GET_CHARA_ID			= "prefKeyGachaGetCharaId";
	/// <summary>
	/// 救援したかどうかの回数
	/// </summary>
	public	const	string	PREF_KEY_RESCUE_COUNT				= "prefKeyRescueCount";
	/// <summary>
	/// スタミナ回復時間
	/// </summary>
	public	const	int		staminaRecoveryTime					= 5;


	
	/// <summary>
	/// Google analytics スプラッシュ画面
	/// </summary>
	public	const	string	GA_SPLASH								= "GA_SPLASH";

	/// <summary>
	/// Google analytics タイトル画面
	/// </summary>
	public	const	string	GA_TITLE								= "GA_TITLE";

	/// <summary>
	/// Google analytics ホーム画面
	/// </summary>
	public	const	string	GA_HOME									= "GA_HOME";
	
	/// <summary>
	/// Google analytics お知らせ画面
	/// </summary>
	public	const	string	GA_NEWS									= "GA_NEWS";
	
	/// <summary>
	/// Google analytics プレゼントボックス画面
	/// </summary>
	public	const	string	GA_PRESENT_BOX							= "GA_PRESENT_BOX";
	
	/// <summary>
	/// Google analytics チーム編成画面
	/// </summary>
	public	const	string	GA_TEAM_TOP								= "GA_TEAM_TOP";

	/// <summary>
	/// Google analytics 合成画面
	/// </summary>
	public	const	string	GA_COMPOSITION_TOP						= "GA_COMPOSITION_TOP";

	/// <summary>
	/// Google analytics ガチャ画面
	/// </summary>
	public	const	string	GA_GACHA_TOP							= "GA_GACHA_TOP";
	
	/// <summary>
	/// Google analytics ショップ画面
	/// </summary>
	public	const	string	GA_SHOP_TOP								= "GA_SHOP_TOP";
	
	/// <summary>
	/// Google analytics フレンド画面
	/// </summary>
	public	const	string	GA_FRIEND_TOP							= "GA_FRIEND_TOP";
	
	/// <summary>
	/// Google analytics メニュー画面
	/// </summary>
	public	const	string	GA_MENU_TOP								= "GA_MENU_TOP";

	
	/// <summary>
	/// Google analytics ミッション開始先選択画面
	/// </summary>
	public	const	string	GA_MISSION_SELECT_PROCESS				= "GA_MISSION_SELECT_PROCESS";
	
	/// <summary>
	/// Google analytics エリア選択画面
	/// </summary>
	public	const	string	GA_MISSION_AREA_SELECT					= "GA_MISSION_AREA_SELECT";
	
	/// <summary>
	/// Google analytics ミッション選択画面
	/// </summary>
	public	const	string	GA_MISSION_MISSION_SELECT				= "GA_MISSION_MISSION_SELECT";
	
	/// <summary>
	/// Google analytics ステージ選択画面
	/// </summary>
	public	const	string	GA_MISSION_STAGE_SELECT					= "GA_MISSION_STAGE_SELECT";

	/// <summary>
	/// Google analytics 助っ人選択画面
	/// </summary>
	public	const	string	GA_MISSION_HELPER_SELECT				= "GA_MISSION_HELPER_SELECT";

	/// <summary>
	/// Google analytics チーム編成画面
	/// </summary>
	public	const	string	GA_MISSION_TEAM_SELECT					= "GA_MISSION_TEAM_SELECT";
	
	/// <summary>
	/// Google analytics 助っ人情報画面
	/// </summary>
	public	const	string	GA_GIRL_INFO							= "GA_GIRL_INFO";
	
	/// <summary>
	/// Google analytics 衣装チェンジ画面
	/// </summary>
	public	const	string	GA_CHANGE_COSTUME						= "GA_CHANGE_COSTUME";
	
	/// <summary>
	/// Google analytics 銃チェンジ画面
	/// </summary>
	public	const	string	GA_CHANGE_GUN							= "GA_CHANGE_GUN";
	
	/// <summary>
	/// Google analytics 娘強化メイン画面
	/// </summary>
	public	const	string	GA_UNION_GIRL_BASE						= "GA_UNION_GIRL_BASE";
	
	/// <summary>
	/// Google analytics 娘強化アイテム選択画面
	/// </summary>
	public	const	string	GA_UNION_GIRL_ITEM						= "GA_UNION_GIRL_ITEM";
	
	/// <summary>
	/// Google analytics 娘強化素材選択画面
	/// </summary>
	public	const	string	GA_UNION_GIRL_ITEM_SELECT				= "GA_UNION_GIRL_ITEM_SELECT";
	
	/// <summary>
	/// Google analytics 銃合成メイン画面
	/// </summary>
	public	const	string	GA_UNION_GUN_BASE						= "GA_UNION_GUN_BASE";
	
	/// <summary>
	/// Google analytics 銃合成アイテム選択画面
	/// </summary>
	public	const	string	GA_UNION_GUN_ITEM						= "GA_UNION_GUN_ITEM";
	
	/// <summary>
	/// Google analytics 銃合成素材選択画面
	/// </summary>
	public	const	string	GA_UNION_GUN_ITEM_SELECT				= "GA_UNION_GUN_ITEM_SELECT";
	
	/// <summary>
	/// Google analytics メモリー画面
	/// </summary>
	public	const	string	GA_MENU_MEMORY							= "GA_MENU_MEMORY";
	
	/// <summary>
	/// Google analytics 娘一覧画面
	/// </summary>
	public	const	string	GA_MENU_LIST_GIRL						= "GA_MENU_LIST_GIRL";
	
	/// <summary>
	/// Google analytics 衣装一覧画面
	/// </summary>
	public	const	string	GA_MENU_LIST_COSTUME					= "GA_MENU_LIST_COSTUME";
	
	/// <summary>
	/// Google analytics 銃一覧画面
	/// </summary>
	public	const	string	GA_MENU_LIST_GUN						= "GA_MENU_LIST_GUN";
	
	/// <summary>
	/// Google analytics ヘルプ画面
	/// </summary>
	public	const	string	GA_MENU_HELP							= "GA_MENU_HELP";
	
	/// <summary>
	/// Google analytics 利用規約画面
	/// </summary>
	public	const	string	GA_MENU_POLICY							= "GA_MENU_POLICY";
	
	/// <summary>
	/// Google analytics シナリオ画面
	/// </summary>
	public	const	string	GA_SCENARIO							= "GA_SCENARIO";
	
	/// <summary>
	/// Google analytics バトル画面
	/// </summary>
	public	const	string	GA_BATTLE								= "GA_BATTLE";
	
	/// <summary>
	/// Google analytics ミッションリザルト画面
	/// </summary>
	public	const	string	GA_RESULT								= "GA_RESULT";



	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string ATTACK_EFFECT_PATH = "Prefab/Effects/AttackEffect";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string HALF_EFFECT_PATH = "Prefab/Effects/HalfEffect";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string QUATER_EFFECT_PATH = "Prefab/Effects/QuaterEffect";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public	const	string	SHADOW_PATH	= "Prefab/MainObjects/Shadow";
	
	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public	const	string	TAPE_PATH	= "Prefab/MainObjects/tapeObject";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public	const	string	MAINOVJECTS_PATH	= "Prefab/MainObjects/";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string ATTACK_ZONE_PATH = "Prefab/MainObjects/AttackZone";
	
	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string SPECIAL_ATTACK_EFFECT_PATH = "Prefab/MainObjects/SpecialAttackEffect";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string SPECIAL_ATTACK_RECEIVE_EFFECT_PATH = "Prefab/MainObjects/SpecialAttackReceiveEffect";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string BOMB_PATH = "Prefab/MainObjects/bomb";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string FIREWORKS_PATH = "Prefab/MainObjects/FireWorks/fireworks";

	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string KNOCK_BACK_COMBO_LOGO_PATH = "Prefab/MainObjects/Combo/combo";
	
	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string SOUNDBOX_PATH = "Prefab/MainObjects/SoundBox";
	
	/// <summary>
	/// パスが途中で変わってるのでパスをハードコーディングしてます
	/// </summary>
	public const string CHARACTER_ATLAS_PATH = "Character/Rare";

	// Sound Path

	public const string SIREN_SOUND_PATH = "Sounds/SE/Main/SceneSE/siren1";

	/// <summary>
	/// Sound paths are written relative and without a file extension. New paths should follow the
	/// same form.
	/// </summary>
	public const string KNOCK_BACK_COMBO_AUDIO_PATH = "Sounds/SE/Main/ComboSE/combo";
	
	public const string FLOWER_MAX_AUDIO_PATH = "Sounds/SE/Main/FlowerSE/FlowerMax";

	public const string FLOWER_TAP_AUDIO_PATH = "Sounds/SE/Main/FlowerSE/Flower";
	
	public const string LINE_MOVE_AUDIO = "Sounds/SE/Main/LineSE/LineMove";
	
	public const string LINE_ADD_CHARACTER = "Sounds/SE/Main/LineSE/AddCharacter";
	
	public const string CHARACTER_FLOWER_AUDIO_PATH = "Sounds/SE/Main/CharacterSE/flower";

	public const string CHARACTER_CAPTURE_AUDIO_PATH = "Sounds/SE/Main/CharacterSE/Capture";

	public const string CHARACTER_REVIVAL_AUDIO_PATH = "Sounds/SE/Main/CharacterSE/Revival";

	public const string CHARACTER_CAPTURE_MAX_AUDIO_PATH = "Sounds/SE/Main/CharacterSE/CaptureSetup";

	public const string ENEMY_EXPLOSION_AUDIO_PATH = "Sounds/SE/Main/EnemySE/EnemyExplosion";

	public const string MONEY_DROP_AUDIO_PATH = "Sounds/SE/Main/EnemySE/MoneyDrop";

	public const string WAVE_AUDIO_PATH = "Sounds/SE/Main/SceneSE/Wave";

	public const string CLEAR_AUDIO_PATH = "Sounds/SE/Main/SceneSE/Clear";
	
	/// <summary>
	/// "Faild" is spelled this way in the asset path, so the string has to match the file name
	/// exactly.
	/// </summary>
	public const string FAILD_AUDIO_PATH = "Sounds/SE/Main/SceneSE/Faild";

	public const string SPECIAL_ATTACK_AUDIO_PATH = "Sounds/SE/Main/AttackSE/SpecialMove";

	public const string BOSS_JUMP_AUDIO_PATH = "Sounds/SE/Main/EnemySE/BossJump";

	public const string BOSS_DOWN_AUDIO_PATH = "Sounds/SE/Main/EnemySE/BossDown";
	
	
	// m_girls
	
	public const string TABLE_M_GUN_TYPES = "m_gun_types";
	
	/// <summary>
	/// Table names must match the master database file exactly, so a renamed table breaks lookups.
	/// </summary>
	public const string TABLE_M_COSTUME_THEMES = "m_costume_themes";

	public const string TABLE_M_GUNS = "m_guns";

	public const string TABLE_M_GACHAS = "m_gachas";
	
	public const string TABLE_M_GUN_LEVELS = "m_gun_levels";

	public const string TABLE_M_CHARACTERS = "m_characters";
	
	public const string TABLE_M_CHARACTER_LEVELS = "m_character_levels";

	public const string TABLE_M_COSTUMES = "m_costumes";

	public const string TABLE_M_COSTUME_LEVELS = "m_costume_levels";

	public const string TABLE_M_LOVE_LEVELS = "m_love_levels";

	public const string TABLE_M_SKILLS = "m_skills";
	
	public const string TABLE_M_SKILL_EFFECTS = "m_skill_effects";

	public const string TABLE_M_CHAPTER = "m_chapter";

	public const string TABLE_M_MISSIONS = "m_missions";

	public const string TABLE_M_STAGES = "m_stages";

	public const string TABLE_M_STAGE_BACKGROUND = "m_stage_background";

	public const string TABLE_M_STAGE_REWARDS = "m_stage_rewards";
	
	/// <summary>
	/// The constant is named STAGES_MONSTERS, but the table it names is m_stage_monsters.
	/// </summary>
	public const string TABLE_M_STAGES_MONSTERS = "m_stage_monsters";

	public const string TABLE_M_MONSTER_LEVELS = "m_monster_levels";

	public const string TABLE_M_MONSTERS = "m_monsters";
	
	public const string TABLE_M_ITEMS = "m_items";
	
	public const string TABLE_M_LAW_DESCRIPTIONS = "m_law_descriptions";
	
	/// <summary>
	/// "bonuse" is spelled this way in the table name itself.
	/// </summary>
	public const string TABLE_M_LOGIN_BONUSE_ITEMS = "m_login_bonuse_items";

	public const string TABLE_M_TOTAL_BONUSES = "m_total_bonuses";

	public const string TABLE_M_WEEKLY_BONUSES = "m_weekly_bonuses";

	public const string TABLE_M_PUSH_ADMIN = "m_push_admin";

	public const string TABLE_M_RANK_PARAMS = "m_rank_params";

	public const string TABLE_M_TREASURE_BOXES = "m_treasure_boxes";

	/// <summary>
	/// Singular constant name, plural table name.
	/// </summary>
	public const string TABLE_M_STONE_PRICE = "m_stone_prices";


	// t_girls

	public const string TABLE_T_STORIES = "t_stories";

	/// <summary>
	/// Tables with the t_ prefix, as opposed to the m_ master tables above.
	/// </summary>
	public const string TABLE_T_SCENARIO_LISTS = "t_scenario_lists";

	public const string TABLE_T_EVENT_STAGE_MONSTERS = "t_event_stage_monsters";

	public const string TABLE_T_EVENT_STAGES = "t_event_stages";

	public const string TABLE_T_EVENT_STAGE_REWARDS = "t_event_stage_rewards";

	public const string TABLE_T_NEWS = "t_news";

	public const string TABLE_T_CHAPTER = "t_chapter";
	
	public const string TABLE_T_CHARACTERS = "t_characters";
	
	public const string TABLE_T_COSTUMES = "t_costumes";

	public const string TABLE_T_EVENT_STAGE_RECORDS = "t_event_stage_records";

	public const string TABLE_T_FRIEND_INVITE = "t_friend_invite";

	public const string TABLE_T_FRIEND_LISTS = "t_friend_lists";

	public const string TABLE_T_FRIEND_REQUESTS = "t_friend_requests";
	
	public const string TABLE_T_GACHA_RECORDS = "t_gacha_records";
	
	public const string TABLE_T_GUNS = "t_guns";
	
	public const string TABLE_T_ITEMS = "t_items";
	
	public const string TABLE_T_LOGIN_BONUS_RECORDS = "t_login_bonus_records";
	
	public const string TABLE_T_PRESENT_BOX_ITEMS = "t_present_box_items";
	
	public const string TABLE_T_PURCHASE_RECORDS = "t_purchase_records";
	
	public const string TABLE_T_STAGES = "t_stages";

	public const string TABLE_T_TEAMS = "t_teams";

	public const string TABLE_T_TEAM_MEMBERS = "t_team_members";

	public const string TABLE_T_USERS = "t_users";

	public const string TABLE_T_USER_PARAMS = "t_user_params";

	public const string TABLE_T_STONE_CONSUMPTION_RECORDS = "t_stone_consumption_records";



	///////////////////////////////////////

	//エラーコード

	public const int ERR_USER_NAME		= 801;		//ユーザー名が無かった

	/// <summary>
	/// Error codes fall in hundreds-based ranges (600, 700, 800, 900). ERR_USER_NAME (801) lies
	/// inside the 800 parameter range, so a check on ranges alone treats it as a parameter error.
	/// </summary>
	public const int NON_USER			= 600;		//ユーザーなし

	public const int ERR_DB_DATA_CODE	= 700;		//DBデータが不正

	public const int ERR_PARAMS_CODE	= 800;		//その他パラメータのエラー

	public const int ERR_EXCEPTION_CODE		= 900;		//その他のエラー

	/// <summary>
	/// 998 and 999 are status checks rather than failures. They are handled apart from the error
	/// codes above.
	/// </summary>
	public const int CHK_MAINTENANCE		= 998;		//メンテナンス

	public const int CHK_VERSION			= 999;		//アプリのバージョン違い

	/// <summary>
	/// ユーザーエラー表示用		タイトル
	/// </summary>
	public const string ERR_TEXT_NON_USER_TITLE		= "ユーザー認証不可";

	/// <summary>
	/// ユーザーエラー表示用		本文
	/// </summary>
	public const string ERR_TEXT_NON_USER_CONTENT	= "ユーザーが存在しません。\r\nアプリを再起動してお試しください。\r\n\r\n改善されない場合、下記サポート窓口までお問い合わせください。\r\nメール: support＠mail.example";

	/// <summary>
	/// その他のエラー表示用		タイトル
	/// </summary>
	public const string ERR_TEXT_APPLICATION_ERR_TITLE		= "アプリケーションエラー";

	/// <summary>
	/// その他のエラー表示用		本文
	/// </summary>
	public const string ERR_TEXT_APPLICATION_ERR_CONTENT	= "下記サポート窓口までお問い合わせください。\r\nメール: support＠mail.example";

	/// <summary>
	/// Clear
	/// </summary>
	public const	string	CLEAR_KEY								= "Clear";

	/// <summary>
	/// GetGold
	/// </summary>
	public const	string	GET_GOLD_KEY							= "GetGold";

	/// <summary>
	/// GetCharacterID
	/// </summary>
	public	const	string	GET_CHARACTER_ID_KEY					= "GetCharacterID";

	/// <summary>
	/// GetCharacterCount
	/// </summary>
	public const	string	GET_CHARACTER_COUNT_KEY					= "GetCharacterCount";

	/// <summary>
	/// formatDateTime
	/// </summary>
	public const	string	FORMAT_DATETIME							= "yyyy-MM-dd HH:mm:ss";

	/// <summary>
	/// ゾーンID キャラクター
	/// </summary>
	public const	string	CHARACTER_ATTACK_ZONE_TAG						= "CharacterAttackZone";

	/// <summary>
	/// ゾーンID エネミー
	/// </summary>
	public const	string	ENEMY_ATTACK_ZONE_TAG							= "EnemyAttackZone";

	/// <summary>
	/// ゾーンID キャプチャー
	/// </summary>
	public const	string	CHARACTER_CAPTURE_ZONE_TAG						= "CaptureZone";

	/// <summary>
	/// ゾーンID ウェイト
	/// </summary>
	public const	string	CHARACTER_WAIT_ZONE_TAG							= "CaptureWaitZone";

	/// <summary>
	/// エネミーのタグ
	/// </summary>
	public const	string	ENEMY_TAG										= "Enemy";

	/// <summary>
	/// ボスのタグ
	/// </summary>
	public const	string	BOSS_TAG										= "Boss";

	/// <summary>
	/// デッドゾーンのタグ
	/// </summary>
	public const	string	DEAD_ZONE_TAG									= "DeadZone";

	/// <summary>
	/// 娘のタグ
	/// </summary>
	public const	string	CHARACTER_TAG									= "Character";

	/// <summary>
	/// タップ指示表示するポップアップ
	/// </summary>
	public const	string	CAPTURE_TOUCH_POPUP								= "CaptureTouchPoup";

	/// <summary>
	/// ヘッダータグ
	/// </summary>
	public const	string	HEADER_TAG										= "Header";

	/// <summary>
	/// デフォルトのライフ
	/// </summary>
	public const	int		DEFAULT_LIFE = 3;

	
	/// <summary>
	/// コンティニューに必要なストーン
	/// </summary>
	public const	int		CONTINUE_NEED_STONE								= 5;

	/// <summary>
	/// 衣装ガチャに必要なストーン
	/// </summary>
	public const	int		COSTUME_GACHA_NEED_STONE						= 25;
	
	/// <summary>
	/// 通常ガチャに必要なポイント
	/// </summary>
	public const	int		NORMAL_GACHA_NEED_POINT							= 100;
	
	/// <summary>
	/// レア銃ガチャに必要なストーン
	/// </summary>
	public const	int		RARE_GACHA_NEED_STONE							= 15;
	

	/// <summary>
	/// 敵のノックバック X軸移動幅
	/// </summary>
	public const	float	KNOCK_BACK_MOVEX								= 2.90f;

	/// <summary>
	/// 敵のノックバック X軸移動幅ダメージ
	/// </summary>
	public const	float	KNOCK_BACK_DAMAGE_MOVEX							= 1.6500001f;

	/// <summary>
	/// キャラクターの並び順のひきま値
	/// </summary>
	public const	int		CHARACTER_MAX_SORT_NUMBER						= 11;
	
	/// <summary>
	/// 花アニメーションの再生時間
	/// </summary>
	public const	float	CHARACTER_FLOWER_ANIMATION_LENGTH				= 2;

	/// <summary>
	/// 一時停止
	/// </summary>
	public const	float	STOP_TIME				= 0;

	/// <summary>
	/// 通常
	/// </summary>
	public const	float	DEFAULT_TIME				= 1;

	/// <summary>
	/// 培養液
	/// </summary>
	public const	int		LAB_TYPE_BIO_AMPUL				= 1;
	
	/// <summary>
	/// 肥料
	/// </summary>
	public const	int		LAB_TYPE_BIO_MANURE				= 2;
	
	/// <summary>
	/// プラントX
	/// </summary>
	public const	int		LAB_TYPE_BIO_PLANTX				= 3;

	/// <summary>
	/// 電球
	/// </summary>
	public const	int		LAB_TYPE_BULB_LIGHT				= 4;

	/// <summary>
	/// 活発化
	/// </summary>
	public const	int		LAB_TYPE_MUKIMUKI				= 5;

	/// <summary>
	/// 滞在
	/// </summary>
	public const	int		LAB_TYPE_STAY_POWER				= 6;

	/// <summary>
	/// 研究機能の状態(有効または無効)
	/// </summary>
	public const	int		LAB_STATE_VALID					= 1;

	/// <summary>
	/// 無効
	/// </summary>
	public const	int		LAB_STATE_INVALID				= 0;

	
	/// <summary>
	/// 汎用パラメータのタイプ 在庫
	/// </summary>
	public const	int		GENERAL_TYPE_STOCK_COUNT				= 100;
	
	/// <summary>
	/// 汎用パラメータのタイプ バイオ素質
	/// </summary>
	public const	int		GENERAL_TYPE_BIO_MANURE				= 102;
	
	/// <summary>
	/// 汎用パラメータのタイプ プラントX
	/// </summary>
	public const	int		GENERAL_TYPE_PLANTX					= 103;
	
	/// <summary>
	/// ランク上限
	/// </summary>
	public const	int		MAX_RARITY								= 7;
	

	/// <summary>
	/// Kinds of item dropped in battle, numbered from 0. These numbers do not overlap in meaning
	/// with ITEM_TYPE_* below, which starts at 1.
	/// </summary>
	public const	int		BATTLE_ITEM_SKILL				= 0;

	public const	int		BATTLE_ITEM_COIN				= 1;

	public const	int		BATTLE_ITEM_FEVER				= 2;

	public const	int		BATTLE_ITEM_TREASURE			= 3;
	
	/// <summary>
	/// Amount one coin drop is worth, as opposed to BATTLE_ITEM_COIN, which is the kind id 1.
	/// </summary>
	public const	int		BATTLE_ITEM_COIN_VALUE			= 10;
	
	/// <summary>
	/// Reward category ids, 1 to 5. They are a separate scheme from the item ids in ITEM_AROMA_S
	/// and the rest, which also start at 1.
	/// </summary>
	public const	int		ITEM_TYPE_GUN					= 1;
	public const	int		ITEM_TYPE_ITEM					= 2;
	public const	int		ITEM_TYPE_COSTUME				= 3;
	public const	int		ITEM_TYPE_COIN					= 4;
	public const	int		ITEM_TYPE_STONE					= 5;
	
	/// <summary>
	/// Item ids come in groups of three consecutive values, small, medium, large: aroma 1 to 3,
	/// flower 4 to 6, cake 7 to 9. Keep each group contiguous.
	/// </summary>
	public const	int		ITEM_AROMA_S					= 1;
	public const	int		ITEM_AROMA_M					= 2;
	public const	int		ITEM_AROMA_L					= 3;
	
	/// <summary>
	/// Flower items take ids 4 to 6, right after the aroma group.
	/// </summary>
	public const	int		ITEM_FLOWER_S					= 4;
	public const	int		ITEM_FLOWER_M					= 5;
	public const	int		ITEM_FLOWER_L					= 6;
	
	/// <summary>
	/// Cake items take ids 7 to 9. ITEM_CAKE_L is also the value of ITEM_ALL.
	/// </summary>
	public const	int		ITEM_CAKE_S						= 7;
	public const	int		ITEM_CAKE_M						= 8;
	public const	int		ITEM_CAKE_L						= 9;
	
	/// <summary>
	/// This equals ITEM_CAKE_L (9), the highest item id. Item ids run 1 to 9 with no gap, so a loop
	/// from 1 to ITEM_ALL visits every item. Raise this if an item id is added after 9.
	/// </summary>
	public const	int		ITEM_ALL						= 9;

	/// <summary>
	/// 100以上になるか調べるのでレベルの上限−１からスタート
	/// </summary>
	public const	int		CHARACTER_LEVEL_MAX				= 99;

	/// <summary>
	/// ラブレベル最大値
	/// </summary>
	public const	int		LOVE_LEVEL_MAX					= 30;
	
	/// <summary>
	/// ファン確率S段階
	/// </summary>
	public const	int		LOVE_LEVEL_SECOND				= 20;
	
	/// <summary>
	/// ファン確率A段階
	/// </summary>
	public const	int		LOVE_LEVEL_FIRST				= 10;


	/// <summary>
	/// 銃のデフォルトMAXレベルN
	/// </summary>
	public const	int		DEFAULT_GUN_LEVEL_MAX_N					= 20;
	
	/// <summary>
	/// 銃のデフォルトMAXレベルR
	/// </summary>
	public const	int		DEFAULT_GUN_LEVEL_MAX_R					= 30;
	
	/// <summary>
	/// 銃のデフォルトMAXレベルSR
	/// </summary>
	public const	int		DEFAULT_GUN_LEVEL_MAX_SR				= 35;


	/// <summary>
	/// 銃の限界突破MAXレベルN
	/// </summary>
	public const	int		LIMIT_BREAK_GUN_LEVEL_MAX_N					= 30;
	
	/// <summary>
	/// 銃の限界突破MAXレベルR
	/// </summary>
	public const	int		LIMIT_BREAK_GUN_LEVEL_MAX_R					= 60;
	
	/// <summary>
	/// 銃の限界突破MAXレベルSR
	/// </summary>
	public const	int		LIMIT_BREAK_GUN_LEVEL_MAX_SR				= 75;


	/// <summary>
	/// ミッションクリア時に取得できるラブポイント
	/// </summary>
	public const	int		GET_LOVEPOINT_CLEAR						= 3;

	/// <summary>
	/// アトラスファイルを探すときのキーワード
	/// ファイル名は　Common+CARD_RARITY.Rare.name+".png"
	/// </summary>
	public const	string	CHARACTER_NAME							= "character";
	
	/// <summary>
	/// なんの　アトラスも含まないアトラスファイル
	/// </summary>
	public const	string	ATLAS_NAME								= "CommonRare";
	
	/// <summary>
	/// シナリオ待機画面の途中から利用する 中ロード開始
	/// </summary>
	public const	string	START_SMALL_LOADING						= "startSmallLoading";

	/// <summary>
	/// シナリオ待機画面の途中から利用する 中ロード終了
	/// </summary>
	public const	string	STOP_SMALL_LOADING						= "stopSmallLoading";

	/// <summary>
	/// シナリオ待機画面の途中から利用する 大ロード開始
	/// </summary>
	public const	string	START_LARGE_LOADING						= "startLargeLoading";
	
	/// <summary>
	/// シナリオ待機画面の途中から利用する 大ロード終了
	/// </summary>
	public const	string	STOP_LARGE_LOADING						= "stopLargeLoading";

	/// <summary>
	/// キャラクターの数
	/// </summary>
	public const	int		NUM_OF_CHARACTERS						= 6;

	/// <summary>
	/// 助っ人リストの最大表示数
	/// </summary>
	public const	int		MAX_HELPER_LIST							= 8;

	/// <summary>
	/// フレンドポイント(フレンド)
	/// </summary>
	public const	int		FRIEND_POINT_FRIEND						= 20;
	
	/// <summary>
	/// フレンドポイント(その他)
	/// </summary>
	public const	int		FRIEND_POINT_OTHERS						= 10;
	
	/// <summary>
	///	方向キー
	/// </summary>
	public const	string	ARROW_RIGHT								= "ARROW_RIGHT";
	/// <summary>
	/// Arrow identifiers are compared as strings, so each value must stay identical wherever it is
	/// used.
	/// </summary>
	public const	string	ARROW_LEFT								= "ARROW_LEFT";
	public const	string	ARROW_UP								= "ARROW_UP";
	public const	string	ARROW_DOWN								= "ARROW_DOWN";
	
	/// <summary>
	/// BGM
	/// </summary>
	public const	int		BGM_TITLE								= 0;
	/// <summary>
	/// BGM values are indexes into a list of tracks, so each number must match the track's
	/// position. BGM_SCENARIO_04 is 9 because it sits after the result tracks, not next to the
	/// other scenario tracks. Append new tracks at the end so existing indexes keep their meaning.
	/// </summary>
	public const	int		BGM_MENU								= 1;
	public const	int		BGM_SCENARIO_01							= 2;
	public const	int		BGM_SCENARIO_02							= 3;
	public const	int		BGM_SCENARIO_03							= 4;
	public const	int		BGM_BATTLE_01							= 5;
	public const	int		BGM_BATTLE_02							= 6;
	public const	int		BGM_RESULT_INTRO						= 7;
	public const	int		BGM_RESULT_LOOP							= 8;
	/// <summary>
	/// Index 9 comes after BGM_RESULT_LOOP (8), even though the name groups it with scenarios 01 to
	/// 03 (2 to 4).
	/// </summary>
	public const	int		BGM_SCENARIO_04							= 9;

	/// <summary>
	/// SE Normal
	/// </summary>
	public const	int		SE_TITLE											= 0;
	/// <summary>
	/// Normal sound effect indexes 0 to 11, one list with no gaps. Each number must match that
	/// clip's position in the list.
	/// </summary>
	public const	int		SE_KETTEI											= 1;
	public const	int		SE_BACK												= 2;
	public const	int		SE_CANCEL											= 3;
	public const	int		SE_GUN_ACTION										= 4;
	public const	int		SE_GACHA_01											= 5;
	public const	int		SE_GACHA_02											= 6;
	public const	int		SE_CYLYNDER_ROLL_01									= 7;
	public const	int		SE_CYLINDER_ROLL_02									= 8;
	public const	int		SE_ITEM_GET											= 9;
	public const	int		SE_POWER_UP											= 10;
	public const	int		SE_LEVEL_UP											= 11;

	/// <summary>
	/// SE Battle
	/// </summary>
	public const	int		SE_BATTLE_CLICK										= 0;
	/// <summary>
	/// Battle sound effects form a second list that also starts at 0. SE_BATTLE_CLICK and SE_TITLE
	/// are both 0, so a value is only meaningful together with the list it indexes.
	/// </summary>
	public const	int		SE_BATTLE_RELOAD									= 1;
	public const	int		SE_BATTLE_DEADLINE									= 2;
	public const	int		SE_BATTLE_EMPTY										= 3;
	
	/// <summary>
	/// Skill sound effects continue the battle list at 4 to 9.
	/// </summary>
	public const	int		SE_BATTLE_SKILL_BLT_MAX								= 4;
	public const	int		SE_BATTLE_SKILL_LIFE_UP								= 5;
	public const	int		SE_BATTLE_SKILL_BLACK_HOLE							= 6;
	public const	int		SE_BATTLE_SKILL_STOP_TIME							= 7;
	public const	int		SE_BATTLE_SKILL_CHANGE_FORMATION					= 8;
	public const	int		SE_BATTLE_SKILL_KNOCK_BACK							= 9;

	/// <summary>
	/// ミッションの評価
	/// </summary>
	public const	int		RANK_S									= 0;
	/// <summary>
	/// Ranks count up from the best, so a smaller number is a better rank, S=0 down to C=3.
	/// </summary>
	public const	int		RANK_A									= 1;
	public const	int		RANK_B									= 2;
	public const	int		RANK_C									= 3;

	/// <summary>
	/// ミッションクリア報酬
	/// </summary>
	public const 	int		MISSION_CLEAR_REWARD_STONE_NUM			= 15;

	/// <summary>
	/// メッセージ用タグ
	/// </summary>
	public const	string	MSG_TAG_COLOR_FRONT				= "<color=yellow>";
	/// <summary>
	/// Closes the tag opened by MSG_TAG_COLOR_FRONT. A highlighted part is wrapped as FRONT + text
	/// + BACK, and a missing BACK leaves the rest of the message colored.
	/// </summary>
	public const	string	MSG_TAG_COLOR_BACK				= "</color>";

	/// <summary>
	/// Message ポップアップ
	/// </summary>
	public const	string	POLICY_TITLE					= "利用規約";
	/// <summary>
	/// The title and question for the terms-of-use dialog, answered with POLICY_BTN_YES or
	/// POLICY_BTN_NO.
	/// </summary>
	public const	string	POLICY_MESSAGE					= "利用規約に同意しますか？";

	/// <summary>
	/// Button 同意する
	/// </summary>
	public const	string	POLICY_BTN_YES					= "同意する";

	/// <summary>
	/// Button 同意しない
	/// </summary>
	public const	string	POLICY_BTN_NO					= "しない";

	/// <summary>
	/// プレゼントがありません。
	/// </summary>
	public const	string	MSG_NO_PRESENT				= "プレゼントはありません。";

	/// <summary>
	/// プレゼントが選択されてません。
	/// </summary>
	public const	string	MSG_PRESENT_NOT_SELECTED	= "プレゼントが選択されていません。";

	/// <summary>
	/// プレゼントを受け取りました。
	/// </summary>
	public const	string	MSG_PRESENT_RECEIVED		= "プレゼントを受け取りました。";

	/// <summary>
	/// 銃があふれる際のメッセージ
	/// </summary>
	public const	string	MSG_GUN_BOX_MAX				= "・合成から銃を合成\r\n・メニュー＞銃一覧から銃を売却\r\n・ショップ＞銃の所持枠を拡張\r\nのいずれかを行って銃の数を減らしてください。";

	/// <summary>
	/// 取得銃オーバー時のメッセージタイトル
	/// </summary>
	public const	string	ITEM_OVER_MESSAGE_TITLE		= "所持銃がいっぱい";
	
	/// <summary>
	/// メッセージ(タイトル)
	/// </summary>
	public const	string	MSG_FRIEND_POINT_TITLE		= "フレンドポイント獲得";

	/// <summary>
	/// メッセージ(内容)	(数値)によって変更。
	/// </summary>
	public const	string	MSG_FRIEND_POINT_CONTENT_01	= "フレンドポイントを\n";
	/// <summary>
	/// Shown as CONTENT_01 + points + CONTENT_02. With FRIEND_POINT_FRIEND (20) the dialog reads
	/// "フレンドポイントを\n20Pt獲得しました。". The first part ends in a line break, so the number starts the
	/// second line.
	/// </summary>
	public const	string	MSG_FRIEND_POINT_CONTENT_02	= "Pt獲得しました。";

	/// <summary>
	/// 不正なニックネームが使われた
	/// </summary>
	public const	string	MSG_ERROR_NAME_TITLE		= "名前入力";
	/// <summary>
	/// Shown with MSG_ERROR_NAME_TITLE when a nickname is rejected.
	/// </summary>
	public const	string	MSG_ERROR_NAME_MESSAGE		= "不適切な単語が使われています。\r\n入力をやり直してください。";

	/// <summary>
	/// 	データベースの更新が完了する前にゲームパネルに戻ろうとすると表示
	/// </summary>
	public const	string	MSG_DATABASE_UPDATE					= "ゲームデータ更新中...";

	/// <summary>
	/// スタミナが足りません
	/// </summary>
	public const	string	MSG_LACK_OF_STAMINA					= "スタミナが足りません";

	/// <summary>
	/// 最大スタミナが足りません
	/// </summary>
	public const	string	MSG_LACK_OF_STAMINA_MAX					= "必要最大スタミナが足りません";

	/// <summary>
	/// 魔晶弾を買うかスタミナを回復するかの選択肢
	/// </summary>
	public const	string	MSG_GO_SHOP_TO_RECOVER_STAMINA			= "魔晶弾を購入して\r\nスタミナを回復しますか？";

	/// <summary>
	/// 魔晶弾を使用してすぐプレイできます。
	/// </summary>
	public const	string	MSG_USE_STONE_TO_RECOVER_STAMINA		= "魔晶弾3個でスタミナを回復して、\r\n今すぐ続きをプレイする。";

	/// <summary>
	/// 魔晶弾を買う
	/// </summary>
	public const	string	BTN_PURCHASE							= "購入する";

	/// <summary>
	/// 魔晶弾を買わない
	/// </summary>
	public const	string	BTN_DONT_PURCHASE						= "購入しない";

	/// <summary>
	/// 編成されてないキャラクターのスキルを見ようとするとき
	/// </summary>
	public const	string	UNUSED_TEAM_SKILL_TITLE					= "使用できません";
	/// <summary>
	/// Starts with a line break, which puts a blank line at the top of the dialog body.
	/// </summary>
	public const	string	UNUSED_TEAM_SKILL_MESSAGE				= "\r\nチームを編成すると\r\nこのキャラクターのスキルは\r\n使えるようになります";	/* 編成されていません */
	public const	string	UNUSED_TEAM_SKILL_BUTTON				= "OK";		

	/// <summary>
	/// ゲームオーバー（チュートリアル時）
	/// </summary>
	public const	string	MSG_GAME_OVER_TUTORIAL			= "負けちゃいました…\nもう一度、挑戦しよう！";

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public const	string	MSG_GAME_OVER					= "GAME OVER";
	
	/// <summary>
	/// バトルポーズ時 ゲームオーバー
	/// </summary>
	public const	string	MSG_BATTLE_PAUSE_GAMEOVER_01	= "魔晶弾を";
	/// <summary>
	/// Shown as MSG_BATTLE_PAUSE_GAMEOVER_01 + count + this. With CONTINUE_NEED_STONE (5) the
	/// message reads "魔晶弾を5つ使ってコンティニューしますか？".
	/// </summary>
	public const	string	MSG_BATTLE_PAUSE_GAMEOVER_02	= "つ使ってコンティニューしますか？";
	
	/// <summary>
	/// バトルポーズ時 あきらめる
	/// </summary>
	public const	string	MSG_BATTLE_CONFIRM_GIVE_UP_TITLE= "ミッションをあきらめる";
	public const	string	MSG_BATTLE_CONFIRM_GIVE_UP_CONTENT= "ミッションをあきらめると\r\n獲得したアイテムなどが失われます。\r\n\r\n本当によろしいですか？";
	
	/// <summary>
	/// バトルポーズ時 魔晶弾が足りない
	/// </summary>
	public const	string	MSG_BATTLE_LACK_OF_MAGIC_STONE	= "魔晶弾が足りません";
	/// <summary>
	/// Follows MSG_BATTLE_LACK_OF_MAGIC_STONE and offers a move to the shop.
	/// </summary>
	public const	string	MSG_BATTLE_CONFIRM_GO_SHOP		= "ショップ画面に移動しますか？";

	/// <summary>
	/// 選択肢ボタン
	/// </summary>
	public const	string	BTN_BATTLE_GIVE_UP				= "あきらめる";
	/// <summary>
	/// "No" in the cure choice uses the same text as POLICY_BTN_NO.
	/// </summary>
	public const	string	BTN_CURE						= "回復する";
	public const	string	BTN_DONT_CURE					= "しない";
	public const	string	BTN_USE							= "使う";
	public const	string	BTN_DONT_USE					= "使わない";
	public const	string	BTN_YES							= "はい";
	public const	string	BTN_NO							= "いいえ";

	/// <summary>
	/// Asked on the helper select screen, answered with BTN_SEND_FRIEND_REQUEST or
	/// BTN_NOT_SEND_FRIEND_REQUEST.
	/// </summary>
	public const	string	MSG_FRIEND_REQUEST_CONFIRM_TITLE	= "助っ人ユーザーにフレンド申請をしますか？";
	public const	string	MSG_FRIEND_REQUEST_CONFIRM_TEXT		= "フレンドになるといいこといっぱい！";
	
	/// <summary>
	/// Shown after a friend request has been sent.
	/// </summary>
	public const	string	MSG_FRIEND_REQUEST_SEND				= "フレンド申請しました。";
	
	/// <summary>
	/// Shown when the friend list is empty.
	/// </summary>
	public const	string	MSG_FRIEND_NO_FRIEND				= "現在、フレンドはいません。";
	
	/// <summary>
	/// サイドミッション解放メッセージ（ホーム画面）
	/// </summary>
	public const	string	MSG_SIDE_MISSION_UNLOCKED			= "サイドミッション解放！";
	/// <summary>
	/// Starts mid-sentence with "編に", so a name is put in front of it when shown.
	/// </summary>
	public const	string	MSG_SIDE_MISSION_UNLOCKED_EX		= "編に\n新しいミッションが追加されました。";

	/// <summary>
	/// 新キャラクター解放メッセージ
	/// </summary>
	public const	string	MSG_CHARACTER_UNLOCKED				= "新キャラクター解放！";
	/// <summary>
	/// Starts mid-sentence, so a character name is put in front of it when shown.
	/// </summary>
	public const	string	MSG_CHARACTER_UNLOCKED_EX			= "が仲間になりました。";
	
	

	/// <summary>
	/// ミッションステージクリア報酬メッセージ（リザルト画面）
	/// </summary>
	public const	string	MSG_STAGE_REWARD					= "ステージクリア報酬";

	/// <summary>
	/// ミッションスコアランクボーナス（リザルト画面）
	/// </summary>
	public const	string	MSG_SCORE_RANK_BONUS				= "スコアランクボーナス！";
	
	/// <summary>
	/// 娘＆銃の強化合成エラー
	/// </summary>
	public const	string	MSG_UNION_MATERIAL_NOT_SELECTED				= "素材が選択されていません。";
	
	/// <summary>
	/// OK, キャンセルボタンメッセージ
	/// </summary>
	public const	string	BTN_OK							= "OK";
	/// <summary>
	/// Paired with BTN_OK (above) for confirm and cancel dialogs.
	/// </summary>
	public const	string	BTN_CANCEL						= "キャンセル";
	
	/// <summary>
	/// フレンド申請するボタン（助っ人選択画面）
	/// </summary>
	public const	string	BTN_SEND_FRIEND_REQUEST			= "申請する";
	/// <summary>
	/// Answers MSG_FRIEND_REQUEST_CONFIRM_TITLE.
	/// </summary>
	public const	string	BTN_NOT_SEND_FRIEND_REQUEST		= "申請しない";



	/// <summary>
	/// ストーン回復・拡張系　必要ストーン数
	/// </summary>
	public const	int		USED_STONE_FRIEND				= 5;
	/// <summary>
	/// Gun slot expansion cost. The number 5 is also written into MSG_GUN_EXPAND.
	/// </summary>
	public const	int		USED_STONE_GUN					= 5;
	/// <summary>
	/// Stamina refill cost. The number 3 is also written into MSG_STAMINA_RECOVERY and
	/// MSG_USE_STONE_TO_RECOVER_STAMINA.
	/// </summary>
	public const	int		USED_STONE_STAMINA				= 3;

	/// <summary>
	/// スタミナ回復メッセージ
	/// </summary>
	public const	string	MSG_STAMINA_RECOVERY_TITLE		= "スタミナ回復";
	/// <summary>
	/// This text states the cost 3 itself. It matches USED_STONE_STAMINA (3), so change both
	/// together.
	/// </summary>
	public const	string	MSG_STAMINA_RECOVERY			= "魔晶弾3個を使用して、\r\nスタミナを全回復しますか？";
	public const	string	MSG_RECOVERY_MESSAGE			= "スタミナを全回復しました";

	/// <summary>
	/// 銃の所持枠拡張メッセージ
	/// </summary>
	public const	string	MSG_GUN_EXPAND_TITLE			= "銃の所持枠の拡張";
	/// <summary>
	/// Shown as MSG_GUN_EXPAND + new capacity + MSG_GUN_EXPAND2, with the number on its own line.
	/// The cost 5 is written into the text and matches USED_STONE_GUN.
	/// </summary>
	public const	string	MSG_GUN_EXPAND					= "魔晶弾5個を使用して、銃の所持枠を\r\n";
	/// <summary>
	/// Starts with a line break, so the capacity value inserted before it stays on its own line.
	/// </summary>
	public const	string	MSG_GUN_EXPAND2					= "\r\nに拡張しますか？";

	/// <summary>
	/// フレンド枠拡張メッセージ
	/// </summary>
	public const	string	MSG_FRIEND_EXPAND_TITLE			= "フレンド枠の拡張";
	/// <summary>
	/// Same pattern as the gun expansion: MSG_FRIEND_EXPAND + new capacity + MSG_FRIEND_EXPAND2.
	/// The cost 5 is written into the text and matches USED_STONE_FRIEND.
	/// </summary>
	public const	string	MSG_FRIEND_EXPAND				= "魔晶弾5個を使用して、フレンド枠を\r\n";
	/// <summary>
	/// Same text as MSG_GUN_EXPAND2. They are kept as separate constants so each dialog can be
	/// worded on its own.
	/// </summary>
	public const	string	MSG_FRIEND_EXPAND2				= "\r\nに拡張しますか？";

	/// <summary>
	/// 拡張完了時のメッセージ
	/// </summary>
	public const	string	MSG_EXPAND_COMPLETE				= "拡張しました。";

	/// <summary>
	/// ストーン回復・保管枠拡張ボタン
	/// </summary>
	public const	string	EXPAND_BTN_NO					= "戻る";
	/// <summary>
	/// "Back" here uses the same text as GACHA_BTN_NO.
	/// </summary>
	public const	string	EXPAND_BTN_YES					= "拡張する";
	
	
	/// <summary>
	/// ストーン購入
	/// </summary>
	public const	string	STONE_BUY_MSG		= "購入しますか？";
	/// <summary>
	/// Same text as MSG_BATTLE_LACK_OF_MAGIC_STONE. Changing one does not change the other.
	/// </summary>
	public const	string	STONE_BUY_TITLE		= "魔晶弾が足りません";
	
	/// <summary>
	/// デフォルトユーザー名
	/// </summary>
	public const	string	DEFAULT_USER_NAME	= "トウマ";
	/// <summary>
	/// Title of the dialog shown with MSG_USERNAME_OVER.
	/// </summary>
	public const	string	MSG_USERNAME_OVER_TITLE	= "ユーザーネーム設定";
	/// <summary>
	/// This text states the 1 to 8 character rule. Whatever validates the name must use the same
	/// bounds.
	/// </summary>
	public const	string	MSG_USERNAME_OVER		= "名前は１文字以上８文字以内にしてください。";


	/// <summary>
	/// マスタから利用規約表示文章を探すときのキー
	/// </summary>
	public 	const	int		GachaDescriptionID						= 1;
	/// <summary>
	/// マスタから利用規約表示文章を探すときのキー
	/// </summary>
	public 	const	int		PolicyTitleID							= 2;
	/// <summary>
	/// マスタから利用規約表示文章を探すときのキー
	/// </summary>
	public 	const	int		CachingTitleID							= 3;
	/// <summary>
	/// マスタから利用規約表示文章を探すときのキー
	/// </summary>
	public 	const	int		PrivacyTitleOID							= 4;
	/// <summary>
	/// マスタから利用規約表示文章を探すときのキー
	/// </summary>
	public 	const	int		CopyRightTitleID						= 5;

	
	/// <summary>
	/// 年齢選択
	/// </summary>
	public const	string	CHECK_AGE_TITLE							= "年齢を選択してください";
	/// <summary>
	/// Explains why the age band is asked: each band allows a different purchase amount.
	/// </summary>
	public const	string	CHECK_AGE_MESSAGE						= "あなたの年齢によって魔晶弾を買える金額が\r\n異なります。\r\n正しい年齢を選んでください";
	
	public const	string	UNDER_AGE_TITLE							= "未成年の方へ";
	public const	string	UNDER_AGE_MESSAGE						= "かならずお父さん、お母さんのおゆるしを\r\nもらってから買ってください。\r\n\r\nおゆるしはもらいましたか？";

	/// <summary>
	/// The monthly limits (2,000 and 5,000 yen) exist only in these button texts. Any purchase
	/// check that enforces them has to be kept in step by hand.
	/// </summary>
	public const	string	AGE_16_BUTTON							= "１６歳未満\r\n\r\n1ヶ月\r\n(2,000円まで)";
	/// <summary>
	/// The upper age in this label is 19, though the constant name says 18. Use the name as it
	/// stands.
	/// </summary>
	public const	string	AGE_18_BUTOON							= "16~19歳\r\n\r\n1ヶ月\r\n(5,000円まで)";
	/// <summary>
	/// The adult button states there is no limit, so it has no amount.
	/// </summary>
	public const	string	AGE_20_BUTTON							= "20歳以上\r\n\r\n制限なし";
	
	/// <summary>
	/// 購入ボタンメッセージ
	/// </summary>
	public const	string	STONE_BUYCHECK_TITLE					= "魔晶弾の購入";
	/// <summary>
	/// Limit-exceeded title, paired with the age bands in the buttons above.
	/// </summary>
	public const	string	STONE_BUY_LIMIT_TITLE					= "購入限度額を超えました。";
	
	/// <summary>
	/// ガチャメッセージ
	/// </summary>
	public const	string	GACHA_BTN_NO						= "戻る";
	/// <summary>
	/// Gacha confirm buttons. "No" uses the same text as EXPAND_BTN_NO.
	/// </summary>
	public const	string	GACHA_BTN_YES						= "回す";
	
	/// <summary>
	/// The point gacha spends points, and NORMAL_GACHA_NEED_POINT (100) sets the price.
	/// </summary>
	public const	string	GACHA_NORMAL_TITLE					= "ポイントガチャ";
	public const	string	GACHA_NORMAL_CONTENT					= "ポイントガチャを回しますか？";

	/// <summary>
	/// Goes with RARE_GACHA_NEED_STONE (15) and GACHA_RARE_GUN_URL.
	/// </summary>
	public const	string	GACHA_RARE_GUN_TITLE					= "銃ガチャ";  

	/// <summary>
	/// Goes with COSTUME_GACHA_NEED_STONE (25) and GACHA_COSTUME_URL.
	/// </summary>
	public const	string	GACHA_COSTUME_TITLE					= "衣装ガチャ";
	
	/// <summary>
	/// Shown when points are below NORMAL_GACHA_NEED_POINT. The text points players to friends,
	/// because FRIEND_POINT_FRIEND (20) is worth twice FRIEND_POINT_OTHERS (10).
	/// </summary>
	public const	string	GACHA_LACK_OF_FRIEND_POINT_TITLE			= "ポイントが足りません";
	public const	string	GACHA_LACK_OF_FRIEND_POINT_CONTENT			= "ミッションでフレンドポイントをためましょう。\r\n\r\nフレンド申請や承認をしてフレンドを増やすと\r\n効率よくポイントをためられます。";

}
