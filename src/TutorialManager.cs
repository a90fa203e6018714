/*
 * Runs a scripted, step-by-step tutorial. String keys name each step, and tutorialFlow maps a key
 * to one speech-bubble window, setting its position, pointer arrows, text pages and the key of the
 * step that follows. A caller registers a receiver with setCallback and starts a step with goOn.
 * targetBtnTapped stores the next key in mScene and relays it to that receiver by SendMessage, so
 * a later goOn with no argument resumes from mScene. Progress is kept in PlayerPrefs as a 0/1
 * completion flag and a step string, and the synthesis flow first runs a coroutine that grants an
 * item and a gun when the player has none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チュートリアルマネージャー
/// </summary>
public class TutorialManager : MonoBehaviour {
	
	/// <summary>
	/// バトルを直接スタートさせる場合に使用するシーン名
	/// 各チェックポイントごとのチュートリアルシーンが起動される
	/// </summary>
	public string mScene = TUTORIAL_BATTLE_ROTATION;
	
	/// <summary>
	/// タッチ促す時SendMessageするメソッド名
	/// </summary>
	public const string TOUCH_METHOD_NAME = "BtnDeleteWindow";
	
	/// <summary>
	/// チュートリアル吹き出し表示後、OKボタンを表示するまでの時間
	/// タッチ促し演出
	/// </summary>
	public const float TUTORIAL_ALERT_WINDOW_DELAY_TIME = 0.3f;
	
	/// <summary>
	/// チュートリアルを完了し切っているかどうかの判定フラグのキー
	/// </summary>
	public const string TUTORIAL_COMPLETE_FLG = "tutorialCompleteFlg";
	
	/// <summary>
	/// チュートリアルをいつからやり直すかを管理するキー
	/// </summary>
	public const string TUTORIAL_STEP = "tutorialStep";
	
	/// <summary>
	/// プロローグシナリオ(1回目)終了時
	/// </summary>
	public const string TUTORIAL_STEP_PROLOGUE_SCENARIO_FIRST_COMPLETE = "prologueScenarioFirstComplete";
	
	/// <summary>
	/// 初回バトル時
	/// </summary>
	public const string TUTORIAL_STEP_FIRST_BATTLE_COMPLETE = "firstBattleComplete";
	
	/// <summary>
	/// プロローグシナリオ(2回目)終了時
	/// </summary>
	public const string TUTORIAL_STEP_PROLOGUE_SCENARIO_SECOND_COMPLETE = "prologueScenarioSecondComplete";
	
	/// <summary>
	/// 名前入力完了時
	/// </summary>
	public const string TUTORIAL_STEP_INPUT_USER_NAME_COMPLETE = "inputUserNameComplete";
	
	/// <summary>
	/// 二回目バトル終了時
	/// </summary>
	public const string TUTORIAL_STEP_SECOND_BATTLE_COMPLETE = "secondBattleComplete";
	
	/// <summary>
	/// 強化合成終了時
	/// </summary>
	public const string TUTORIAL_STEP_UNION_COMPLETE = "unionComplete";
	
	/// <summary>
	/// 銃ガチャ終了時
	/// </summary>
	public const string TUTORIAL_STEP_GACHA_GUN_COMPLETE = "gachaGunComplete";
	
	/// <summary>
	/// 衣装ガチャ終了時
	/// </summary>
	public const string TUTORIAL_STEP_GACHA_COMPLETE = "gachaComplete";
	
	/// <summary>
	/// チーム編成・銃装備・着せ替え終了時
	/// </summary>
	public const string TUTORIAL_STEP_TEAM_GUN_COSTUME_CHANGE_COMPLETE = "teamGunCostumeChangeComplete";
	
	/// <summary>
	/// チーム編成終了時
	/// </summary>
	public const string TUTORIAL_STEP_TEAM_EDIT_COMPLETE = "teamEditComplete";
	
	/// <summary>
	/// 全行程終了時
	/// </summary>
	public const string TUTORIAL_STEP_ALL_COMPLETE = "allComplete";
	
	
	
	
	/// <summary>
	/// 回転ボタンを示すチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_ROTATION = "battleRotation";
	
	/// <summary>
	/// 射撃ボタンを示すチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_SHOT = "battleShot";
	
	/// <summary>
	/// 射撃成功を誉めるチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_CONGRATS_SHOT = "battleCongratShot";
	
	/// <summary>
	/// リロード動作を示すチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_RELOAD = "battleReload";
	
	/// <summary>
	/// デッドラインライフの減り方を示すチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_DEADLINE_LIFE = "battleDeadlineLife";
	
	/// <summary>
	/// 同色の弾を当てると大ダメージになる説明を示すチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_COLOR_MATCH = "battleColorMatch";
	
	/// <summary>
	/// 同色マッチ成功をほめるチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_CONGRATS_COLOR_MATCH = "battleCongratsColorMatch";
	
	/// <summary>
	/// 色を合わせて倒すとアイテムを落とすことを説明するチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_COLOR_MATCH_DESCRIPTION = "battleColorMatchDescription";
	
	/// <summary>
	/// アイテムを説明するチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_ITEM = "battleItem";
	
	/// <summary>
	/// スキルの使い方を教えるチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_SKILL = "battleSkill";
	
	/// <summary>
	/// スキル発動をほめるチュートリアルウィンドウキー
	/// </summary>
	public const string TUTORIAL_BATTLE_CONGRATS_SKILL = "battleCongratsSkill";
	
	/// <summary>
	/// フィーバーの説明
	/// </summary>
	public const string TUTORIAL_BATTLE_FEVER = "battleFever";

	/// <summary>
	/// 魔獣に攻めこまれた時にフィーバータイムを使おうという説明
	/// </summary>
	public const string TUTORIAL_BATTLE_FEVER_DESCRIPTION = "battleFeverDescription";

	/// <summary>
	/// フィーバーゲージの説明
	/// </summary>
	public const string TUTORIAL_BATTLE_FEVER_DESCRIPTION_GAUGE = "battleFeverDescriptionGauge";

	/// <summary>
	/// フィーバー使い方説明
	/// </summary>
	public const string TUTORIAL_BATTLE_FEVER_READY = "battleFeverReady";

	/// <summary>
	/// フィーバーコンプリ
	/// </summary>
	public const string TUTORIAL_BATTLE_CONGRATS_FEVER = "battleCongratsFever";

	/// <summary>
	/// チュートリアルバトルゲーム、終了時
	/// </summary>
	public const string TUTORIAL_FIRST_BATTLE_DONE = "firstBattleDone";
	
	
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト 回転
	/// </summary>
	public const string TEXT_BATTLE_ROTATION = "まずは<color=yellow>画面左下2つの回転ボタン</color>を使って\n私たちを動かしてみて！";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト 射撃
	/// </summary>
	public const string TEXT_BATTLE_SHOT = "次に、<color=yellow>画面右下の攻撃ボタン</color>を押してみて！\n魔獣をやっつけよう！";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト 射撃成功
	/// </summary>
	public const string TEXT_BATTLE_CONGRATS_SHOT = "いいね！！";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト リロード 1
	/// </summary>
	public const string TEXT_BATTLE_RELOAD_01 = "<color=yellow>リロード（弾補充）</color>の\n仕方を教えるね";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト リロード 2
	/// </summary>
	public const string TEXT_BATTLE_RELOAD_02 = "後ろの魔法陣にいる間、\nリロードするよ";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト リロード 3
	/// </summary>
	public const string TEXT_BATTLE_RELOAD_03 = "後ろにいる間は攻撃できないから、\nタイミングを考えてリロードしよう";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト デッドラインライフ 1
	/// </summary>
	public const string TEXT_BATTLE_DEADLINE_LIFE_01 = "魔獣に<color=yellow>赤いデッドライン</color>まで攻めこまれると、\nライフが減ってしまうよ";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト デッドラインライフ 2
	/// </summary>
	public const string TEXT_BATTLE_DEADLINE_LIFE_02 = "<color=yellow>ライフがゼロになるとゲームオーバー</color>\nだから注意してね！";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト 同色マッチ
	/// </summary>
	public const string TEXT_BATTLE_COLOR_MATCH_01 = "魔獣と<color=yellow>同じ色の弾</color>を\n当てると大ダメージだよ";
	/// <summary>
	/// Second page of the colour-match bubble. tutorialFlow passes _01 and _02 together as one
	/// array, so the order of the array, not the constant names, decides the order the pages appear
	/// in.
	/// </summary>
	public const string TEXT_BATTLE_COLOR_MATCH_02 = "色を合わせて弾を当ててみて！";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト 同色マッチ 成功
	/// </summary>
	public const string TEXT_BATTLE_CONGRATS_COLOR_MATCH_01 = "さすが！";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト 同色マッチ 解説
	/// </summary>
	public const string TEXT_BATTLE_CONGRATS_COLOR_MATCH_02 = "色を合わせて倒すと\nアイテムを落とすこともあるから";
	/// <summary>
	/// Shown after _02 in the TUTORIAL_BATTLE_COLOR_MATCH_DESCRIPTION bubble. _01 belongs to a
	/// different step: it is the single-page praise shown for TUTORIAL_BATTLE_CONGRATS_COLOR_MATCH.
	/// </summary>
	public const string TEXT_BATTLE_CONGRATS_COLOR_MATCH_03 = "うまく色を合わせて\nバトルを有利に進めていこう！";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト アイテム
	/// </summary>
	public const string TEXT_BATTLE_ITEM_01 = "アイテムには、\nスキル発動に必要な<color=yellow>スキルアイテム</color>";
	/// <summary>
	/// _01 through _05 are the pages of the TUTORIAL_BATTLE_ITEM bubble, in that fixed order.
	/// Nothing enumerates these constants, so a new page only appears once it is also added to the
	/// array in that branch.
	/// </summary>
	public const string TEXT_BATTLE_ITEM_02 = "フィーバータイムの発動に必要な\n<color=yellow>フィーバーアイテム</color>";
	public const string TEXT_BATTLE_ITEM_03 = "銃を強化するのに必要な\n<color=yellow>コイン</color>";
	public const string TEXT_BATTLE_ITEM_04 = "そしていろんなアイテムが入った\n<color=yellow>宝箱</color>があるよ";
	/// <summary>
	/// Last of the five item pages. After it, the bubble's following key is TUTORIAL_BATTLE_SKILL,
	/// the step that waits for a full skill gauge.
	/// </summary>
	public const string TEXT_BATTLE_ITEM_05 = "できれば残らずゲットしていきたいところね";
	
	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト スキル
	/// </summary>
	public const string TEXT_BATTLE_SKILL_01 = "スキルゲージがたまると、\n強力な<color=yellow>スキル</color>を発動できるよ";
	/// <summary>
	/// Second page of the skill bubble. That bubble opens only once a skill slot reports a gauge of
	/// 100 or more, so this instruction is shown only while a tappable slot exists.
	/// </summary>
	public const string TEXT_BATTLE_SKILL_02 = "画面下のアイコンをタップして、\nスキルを発動してみて！";

	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト スキル成功
	/// </summary>
	public const string TEXT_BATTLE_CONGRATS_SKILL = "いい感じでしょ♪";

	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト フィーバー説明
	/// </summary>
	public const string TEXT_BATTLE_FEVER_DESCRIPTION_01 = "うわっ！結構たくさん攻めてきたね。\nこれはマズイかも・・・";
	/// <summary>
	/// Second page of the TUTORIAL_BATTLE_FEVER_DESCRIPTION bubble, which has no arrow. The gauge
	/// explanation is the following step, and it carries its own arrow at _Camera_UI/Gauge.
	/// </summary>
	public const string TEXT_BATTLE_FEVER_DESCRIPTION_02 = "こんな時には<color=yellow>フィーバータイム</color>を使おう！";

	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト フィーバーゲージ説明
	/// </summary>
	public const string TEXT_BATTLE_FEVER_DESCRIPTION_GAUGE = "フィーバーゲージがたまると使える\n超強力な必殺技だよ";

	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト フィーバー使用方法説明
	/// </summary>
	public const string TEXT_BATTLE_FEVER_READY_01 = "ちょうどフィーバーゲージがたまったよ！";
	/// <summary>
	/// Second page of the TUTORIAL_BATTLE_FEVER_READY bubble. That bubble's arrow points from the
	/// left at the object found by the name Boy_pnl.
	/// </summary>
	public const string TEXT_BATTLE_FEVER_READY_02 = "<color=yellow>画面中央のきみ</color>をタップして、\nフィーバータイムを発動しよう！";

	/// <summary>
	/// チュートリアルバトルゲーム時に表示する説明ウィンドウのテキスト フィーバー成功
	/// </summary>
	public const string TEXT_BATTLE_CONGRATS_FEVER_01 = "やったー！一気に魔獣をやっつけたよ！";
	/// <summary>
	/// Last battle text. The bubble showing it hands on TUTORIAL_FIRST_BATTLE_DONE, a key for which
	/// tutorialFlow opens no window, so the battle sequence ends there.
	/// </summary>
	public const string TEXT_BATTLE_CONGRATS_FEVER_02 = "フィーバータイムは超強力だから、\nピンチなときは迷わず使おう！";
	
	/**********************************************************************************************/
	// ユーザー名入力チュートリアル
	
	public const string TUTORIAL_USER_NAME_INPUT = "userNameInput";
	
	/// <summary>
	/// The bubble for the step before this key is the only one whose text is built at run time. The
	/// placeholder circles in TEXT_USER_NAME_CONFIRM are replaced with the player name read through
	/// GameCtrl.GetInstance().
	/// </summary>
	public const string TUTORIAL_USER_NAME_CONFIRM = "userNameConfirm";
	
	// ミッションフローチュートリアル
	
	public const string TUTORIAL_MISSION_FLOW_START = "missionFlowStart";
	
	/// <summary>
	/// The bubble for this key shows two text pages with no arrow, and it names
	/// TUTORIAL_HELPER_SELECTION as its following step.
	/// </summary>
	public const string TUTORIAL_AREA_SELECTION = "areaSelection";
	
	/// <summary>
	/// Handled as an arrow-only pointer at BtnMissions, with that button drawn in front by
	/// setBtnAlwaysFront. Its following step is TUTORIAL_STAGE_SELECTION.
	/// </summary>
	public const string TUTORIAL_MISSION_SELECTION = "missionSelection";
	
	/// <summary>
	/// Arrow-only pointer at BtnStages, also brought to the front. Its following step is
	/// TUTORIAL_HELPER_SELECTION.
	/// </summary>
	public const string TUTORIAL_STAGE_SELECTION = "stageSelection";
	
	/// <summary>
	/// Text-only bubble at the bottom menu position. Its following step,
	/// TUTORIAL_HELPER_SELECTION_SET, points an arrow at the button returned by getHelper.
	/// </summary>
	public const string TUTORIAL_HELPER_SELECTION = "helperSelection";
	
	/// <summary>
	/// The arrow for this step targets getHelper(), the first entry of
	/// PlusOnePlayerMenuCtrl.mBtnPlusOne. The PlusOnePlayerMenu object must therefore already exist
	/// when this key is dispatched, because the lookup is by name.
	/// </summary>
	public const string TUTORIAL_HELPER_SELECTION_SET = "helperSelectionSet";
	
	/// <summary>
	/// Bubble at FUKIDASHI_POS_TOP_MENU with two pages and an arrow at the object named start. It
	/// hands on TUTORIAL_BATTLE_DO_YOURSELF, whose bubble hands on TUTORIAL_SECOND_BATTLE_DONE.
	/// </summary>
	public const string TUTORIAL_TEAM_SELECTION = "teamSelection";
	
	/// <summary>
	/// エリア選択チュートリアルの画面 ユーザー名入力前
	/// </summary>
	public const string TEXT_USER_NAME_INPUT = "これからよろしくね！\nきみの名前を教えて！";
	
	/// <summary>
	/// エリア選択チュートリアルの画面 ユーザー名入力後
	/// </summary>
	public const string TEXT_USER_NAME_CONFIRM = "◯◯か〜\nいい名前だね！";
	
	/// <summary>
	/// エリア選択チュートリアルの画面１
	/// </summary>
	public const string TEXT_MISSION_FLOW_START = "まずは<color=yellow>6人の魔砲少女を探そう！</color>";
	
	/// <summary>
	/// エリア選択チュートリアルの画面２
	/// </summary>
	public const string TEXT_AREA_SELECTION_01 = "ここがエリア選択画面だよ。\n各エリアに魔砲少女がいるみたい。";
	/// <summary>
	/// The area-selection bubble shows _01 and then _02, at the bottom menu position, with no arrow
	/// attached.
	/// </summary>
	public const string TEXT_AREA_SELECTION_02 = "好きなエリアを選んでね。";

	/// <summary>
	/// 助っ人選択チュートリアルの画面
	/// </summary>
	public const string TEXT_HELPER_SELECTION = "毎回、他のユーザーの魔砲少女を\n助っ人に呼ぶことができるよ。";
	
	/// <summary>
	/// 助っ人選択チュートリアルの画面
	/// </summary>
	public const string TEXT_HELPER_SELECTION_SET = "今回はこのユーザーに手伝ってもらおう！";
	
	/// <summary>
	/// チーム選択チュートリアルの画面
	/// </summary>
	public const string TEXT_TEAM_SELECTION_01 = "チーム選択画面では、\n出撃するチームを選ぶことができるよ";
	/// <summary>
	/// Second page of the team-selection bubble, which is shown together with an arrow from the top
	/// at the object named start.
	/// </summary>
	public const string TEXT_TEAM_SELECTION_02 = "といっても今はまだ仲間がいないから\n今はこのまま進めよう！";
	
	/// <summary>
	/// バトルスタートチュートリアルの画面
	/// </summary>
	public const string TUTORIAL_BATTLE_DO_YOURSELF = "battleDoYourself";
	
	/// <summary>
	/// チュートリアルバトルゲーム二回目、終了時
	/// </summary>
	public const string TUTORIAL_SECOND_BATTLE_DONE = "secondBattleDone";
	
	/// <summary>
	/// バトルスタートチュートリアルの画面
	/// </summary>
	public const string TEXT_BATTLE_DO_YOURSELF = "戦い方はもう大丈夫だよね？\n頑張って！";
	
	// 合成チュートリアルのために追加
	/**********************************************************************************************/
	
	public const string TUTORIAL_UNION_FLOW_START = "unionFlowStart";
	
	/// <summary>
	/// The branch for this key reads the saved step. If that step equals
	/// TUTORIAL_UNION_GIRL_COMPLETE, the bubble shows the gun-synthesis pages and hands on
	/// TUTORIAL_UNION_GUN_BASE. Otherwise it hands on TUTORIAL_UNION_GIRL_BASE.
	/// </summary>
	public const string TUTORIAL_UNION_GIRL_START = "unionGirlStart";
	
	public const string TUTORIAL_UNION_GIRL_BASE = "unionGirlBase";
	
	/// <summary>
	/// Arrow from the top at BtnHexagon. TUTORIAL_UNION_GUN_ITEM looks up the same object name but
	/// attaches the arrow from the right.
	/// </summary>
	public const string TUTORIAL_UNION_GIRL_ITEM = "unionGirlItem";
	
	/// <summary>
	/// The branch for this key makes no setWindow call. It only sets an arrow at BtnItemIcon and
	/// marks the bubble arrow-only.
	/// </summary>
	public const string TUTORIAL_UNION_GIRL_SELECT_MATERIAL = "unionGirlSelectMaterial";
	
	/// <summary>
	/// The stored string ends in Material, while the gun counterpart TUTORIAL_UNION_GUN_OK_ITEM
	/// stores unionGunOKItem. Both steps point an arrow from below at BtnOK.
	/// </summary>
	public const string TUTORIAL_UNION_GIRL_OK_MATERIAL = "unionGirlOkMaterial";
	
	/// <summary>
	/// The bubble for this key sits 2 units left of FUKIDASHI_POS_BOTTOM_MENU, at (-2, -3, 0), and
	/// points from the top at BtnPowerUp.
	/// </summary>
	public const string TUTORIAL_UNION_GIRL_FIX_UNION = "unionGirlFixUnion";
	
	/// <summary>
	/// Besides being a window key, this string is compared with the saved step in the
	/// TUTORIAL_UNION_GIRL_START branch. Changing its value therefore changes which saved progress
	/// jumps straight to gun synthesis.
	/// </summary>
	public const string TUTORIAL_UNION_GIRL_COMPLETE = "unionGirlComplete";
	
	public const string TUTORIAL_UNION_BACK_TO_BASE = "unionBackToBase";
	
	/// <summary>
	/// BACK_TO_BASE points at BtnBack with a text page. This key then points at the same BtnBack
	/// again, as an arrow only, and hands on TUTORIAL_UNION_GUN_START.
	/// </summary>
	public const string TUTORIAL_UNION_BACK_TO_UNION_TOP = "unionBackToUnionTop";
	
	/// <summary>
	/// Arrow from the left at BtnGunsUnion with the numeric argument 2.5. The resume path in the
	/// TUTORIAL_UNION_GIRL_START branch uses the same arrow and text.
	/// </summary>
	public const string TUTORIAL_UNION_GUN_START = "unionGunStart";
	
	public const string TUTORIAL_UNION_GUN_BASE = "unionGunBase";
	
	public const string TUTORIAL_UNION_GUN_ITEM = "unionGunItem";
	
	/// <summary>
	/// The arrow target for this step comes from getBtnGunIconMaterial, the first icon that is
	/// neither equipped nor the base gun.
	/// </summary>
	public const string TUTORIAL_UNION_GUN_SELECT_MATERIAL = "unionGunSelectMaterial";
	
	/// <summary>
	/// The value has an upper-case OK. Keys are compared with == and are case-sensitive, so any
	/// sender must use exactly this spelling.
	/// </summary>
	public const string TUTORIAL_UNION_GUN_OK_ITEM = "unionGunOKItem";
	
	public const string TUTORIAL_UNION_GUN_FIX_UNION = "unionGunFixUnion";
	
	/// <summary>
	/// Arrow-only pointer at YesButton, flagged with setVisibleForAlertView. The later gacha,
	/// team-complete and member-removal confirmations repeat this YesButton pattern.
	/// </summary>
	public const string TUTORIAL_UNION_GUN_CONFIRM = "unionGunConfirm";
	
	public const string TUTORIAL_UNION_GUN_COMPLETE = "unionGunComplete";
	
	/// <summary>
	/// Six-page text bubble with no arrow. Its following key is TUTORIAL_UNION_COMPLETE_GET_MENU.
	/// </summary>
	public const string TUTORIAL_UNION_GUN_DESCRIPTION = "unionGunDescription";
	
	public const string TUTORIAL_UNION_COMPLETE_GET_MENU = "unionCompleteGetMenu";
	
	/// <summary>
	/// GET_MENU points at BtnGetMenu with text. This key then points at BtnMenuHome as an arrow
	/// only and hands on TUTORIAL_GACHA_FLOW_START, which links the synthesis tutorial to the gacha
	/// tutorial.
	/// </summary>
	public const string TUTORIAL_UNION_COMPLETE_MOVE_HOME = "unionCompleteMoveHome";
	
	/// <summary>
	/// 合成フローチュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_FLOW_START_01 = "アイテムを手に入れたから、\n強化合成してみよう！";
	/// <summary>
	/// Second page of the synthesis opener. The branch showing it first starts checkItems, which
	/// grants one item when the player has none and one gun when no usable gun exists.
	/// </summary>
	public const string TEXT_UNION_FLOW_START_02 = "合成ボタンを押して、強化合成画面に行こう";

	/// <summary>
	/// 魔砲少女強化チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GIRL_START = "まずは魔砲少女の強化の仕方を教えるね";
	
	/// <summary>
	/// 魔砲少女選択チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GIRL_BASE = "強化したい魔砲少女をえらんでね";
	
	/// <summary>
	/// 素材選択チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GIRL_ITEM = "強化に使う素材をえらぼう";
	
	/// <summary>
	/// 素材決定チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GIRL_OK_ITEM = "素材を選んだら選択OKボタンを押してね";
	
	/// <summary>
	/// 合成実行チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GIRL_FIX_UNION = "強化ボタンを押せば完了だよ！";
	
	/// <summary>
	/// 合成結果チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GIRL_COMPLETE_01 = "強化成功だよ！！おめでとう！";
	/// <summary>
	/// _01 to _04 are shown in order by the TUTORIAL_UNION_GIRL_COMPLETE bubble, which then hands
	/// on TUTORIAL_UNION_BACK_TO_BASE.
	/// </summary>
	public const string TEXT_UNION_GIRL_COMPLETE_02 = "親密度があがると、魔砲少女との\n特別ミッションが解放されるよ";
	public const string TEXT_UNION_GIRL_COMPLETE_03 = "親密度は強化したり、一緒にミッションを\nクリアしていくとあがるから";
	public const string TEXT_UNION_GIRL_COMPLETE_04 = "仲良くなりたい魔砲少女は\nどんどん強化してあげよう！";
	
	/// <summary>
	/// 合成から戻る
	/// </summary>
	public const string TEXT_UNION_GIRL_BACK_TO_BASE = "次は銃の合成の仕方を教えるね\n強化合成画面のトップに戻ろう";
	
	/// <summary>
	/// 銃合成の説明
	/// </summary>
	public const string TEXT_UNION_GUN_START_01 = "銃同士を合成して、より強く\nしていくことができるよ";
	/// <summary>
	/// Used in two places: by the TUTORIAL_UNION_GUN_START bubble and by the resume path of
	/// TUTORIAL_UNION_GIRL_START.
	/// </summary>
	public const string TEXT_UNION_GUN_START_02 = "さっそくやってみよう！";
	
	/// <summary>
	/// ベース銃選択チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GUN_BASE = "ベースとなる銃をえらんでね";
	
	/// <summary>
	/// 素材選択チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GUN_SELECT_MATERIAL = "次に素材になる銃をえらんでね";
	
	/// <summary>
	/// 素材決定チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GUN_OK_ITEM = "えらんだら選択OKを押そう";
	
	/// <summary>
	/// 合成実行チュートリアルの画面
	/// </summary>
	public const string TEXT_UNION_GUN_FIX_UNION_01 = "合成開始ボタンを押せば\n合成がスタートするよ！";
	/// <summary>
	/// _01 to _04 belong to the TUTORIAL_UNION_GUN_FIX_UNION bubble. That bubble is shifted 2 units
	/// left, as in the girl version, and points from the right at BtnUnion.
	/// </summary>
	public const string TEXT_UNION_GUN_FIX_UNION_02 = "素材にした銃は合成すると\nなくなってしまうから注意してね";
	public const string TEXT_UNION_GUN_FIX_UNION_03 = "合成にはコインが必要だけど\n今回は特別に私が出してあげる";
	public const string TEXT_UNION_GUN_FIX_UNION_04 = "さあ合成してみよう！";
	
	/// <summary>
	/// 合成結果の説明
	/// </summary>
	public const string TEXT_UNION_GUN_COMPLETE = "合成成功だよ！おめでとう！";


	// チュートリアル完成までに追記
	public const string TEXT_UNION_GUN_DESCRIPTION_01 = "合成によって得られる経験値は";
	/// <summary>
	/// The six _01.._06 pages form one bubble. _01 to _03 are one sentence split across three
	/// pages, so their array order must be kept.
	/// </summary>
	public const string TEXT_UNION_GUN_DESCRIPTION_02 = "・素材となる銃のタイプがベース銃と同じ\n・素材となる銃のレベルが高い";
	public const string TEXT_UNION_GUN_DESCRIPTION_03 = "とより多くなるから参考にしてね";
	public const string TEXT_UNION_GUN_DESCRIPTION_04 = "こうやって、魔砲少女の強化と\n銃の合成を繰り返して";
	public const string TEXT_UNION_GUN_DESCRIPTION_05 = "どんどん強くなっていく魔獣との\n戦いに備えよう！";
	public const string TEXT_UNION_GUN_DESCRIPTION_06 = "強化合成の説明は以上だよ\nお疲れさま♪";
	/// <summary>
	/// Also used as the text of TUTORIAL_GACHA_COMPLETE_GET_MENU, so editing it changes both
	/// return-home prompts.
	/// </summary>
	public const string TEXT_UNION_COMPLETE_BTN_GET_MENU = "ホーム画面に戻ろう！";
	
	// ガチャのために追記
	/**********************************************************************************************/
	public const string TUTORIAL_GACHA_FLOW_START = "gachaFlowStart";
	
	/// <summary>
	/// Six-page gacha description, with next key TUTORIAL_GACHA_TRY_GUN. The opener hands on this
	/// key only when the saved step is not TUTORIAL_STEP_GACHA_GUN_COMPLETE.
	/// </summary>
	public const string TUTORIAL_GACHA_DESCRIPTION = "gachaDescription";
	
	/// <summary>
	/// The bubble sits 1.5 units left of the bottom menu position, at (-1.5, -3, 0), with an arrow
	/// at BtnNormal.
	/// </summary>
	public const string TUTORIAL_GACHA_TRY_GUN = "gachaTryGun";
	
	public const string TUTORIAL_GACHA_TRY_GUN_CONFIRM = "gachaTryGunConfirm";
	
	public const string TUTORIAL_GACHA_TRY_GUN_COMPLETE = "gachaTryGunComplete";
	
	/// <summary>
	/// Arrow-only pointer at the path GunView(Clone)/BackBtn. GameObject.Find with a path matches
	/// parent and child names, so this finds BackBtn only under an object still named
	/// GunView(Clone).
	/// </summary>
	public const string TUTORIAL_GACHA_TRY_GUN_BACK = "gachaTryGunBack";
	
	/// <summary>
	/// The arrow call at BtnRareCos is one of three setArrow calls in tutorialFlow that pass a
	/// sixth argument of true.
	/// </summary>
	public const string TUTORIAL_GACHA_TRY_COSTUME = "gachaTryCostume";
	
	public const string TUTORIAL_GACHA_TRY_COSTUME_CONFIRM = "gachaTryCostumeConfirm";
	
	/// <summary>
	/// Three-page costume result bubble, shown with setVisibleForAlertView at the bottom menu
	/// position.
	/// </summary>
	public const string TUTORIAL_GACHA_TRY_COSTUME_COMPLETE = "gachaTryCostumeComplete";
	
	/// <summary>
	/// Same pattern as TUTORIAL_GACHA_TRY_GUN_BACK, but the arrow targets CosView(Clone)/BackBtn.
	/// </summary>
	public const string TUTORIAL_GACHA_TRY_COSTUME_BACK = "gachaTryCostumeBack";
	
	public const string TUTORIAL_GACHA_COMPLETE_GET_MENU = "gachaCompleteGetMenu";
	
	/// <summary>
	/// Arrow-only pointer at BtnMenuHome that hands on TUTORIAL_TEAM_GUN_COSTUME_CHANGE_FLOW_START,
	/// which links the gacha tutorial to the equipment tutorial.
	/// </summary>
	public const string TUTORIAL_GACHA_COMPLETE_MOVE_HOME = "gachaCompleteMoveHome";
	
	/// <summary>
	/// ガチャ紹介の開始
	/// </summary>
	public const string TEXT_GACHA_FLOW_START_01 = "次はガチャを\nひいてみようよ！";
	/// <summary>
	/// Both opener pages are shown whether the bubble leads to the description or, when resuming,
	/// straight to the costume gacha.
	/// </summary>
	public const string TEXT_GACHA_FLOW_START_02 = "画面下のグローバルメニューから\nガチャページに飛べるよ。";
	
	/// <summary>
	/// ガチャ説明
	/// </summary>
	public const string TEXT_GACHA_DESCRIPTION_01 = "ガチャは3種類あるよ。";
	public const string TEXT_GACHA_DESCRIPTION_02 = "N〜Rの銃が出る\nポイントガチャ";
	public const string TEXT_GACHA_DESCRIPTION_03 = "R〜SRの銃が出る\n銃ガチャ";
	public const string TEXT_GACHA_DESCRIPTION_04 = "そして、着せ替えの衣装が\n手に入る衣装ガチャ";
	public const string TEXT_GACHA_DESCRIPTION_05 = "ガチャを引くのに必要なものは\n種類によって違うから";
	public const string TEXT_GACHA_DESCRIPTION_06 = "あとで確認してね";
	
	/// <summary>
	/// 銃ガチャ試行
	/// </summary>
	public const string TEXT_GACHA_TRY_GUN = "まずはポイントガチャを弾いてみよう！";
	
	/// <summary>
	/// 銃ガチャ試行結果
	/// </summary>
	public const string TEXT_GACHA_TRY_GUN_COMPLETE_01 = "お！これはかなりいい銃だね\nきみ、運がいいみたい♪";
	/// <summary>
	/// _01 to _03 are the pages of the gun gacha result, shown at the top menu position with
	/// setVisibleForAlertView.
	/// </summary>
	public const string TEXT_GACHA_TRY_GUN_COMPLETE_02 = "銃はミッションクリアや\nガチャで手に入るから、";
	public const string TEXT_GACHA_TRY_GUN_COMPLETE_03 = "集めて合成して、どんどん強くしよう！";

	/// <summary>
	/// 衣装ガチャ試行
	/// </summary>
	public const string TEXT_GACHA_TRY_COSTUME = "続いて衣装ガチャをひいてみよう！";

	/// <summary>
	/// 衣装ガチャ試行結果
	/// </summary>
	public const string TEXT_GACHA_COMPLETE_01 = "いいのが出たね！！\nおめでとう♪";
	/// <summary>
	/// The costume result bubble shows _01, _02 and _03 in that order.
	/// </summary>
	public const string TEXT_GACHA_COMPLETE_02 = "衣装はキャラごとに色が違うから、\nガチャをひいて衣装を揃えておけば、";
	public const string TEXT_GACHA_COMPLETE_03 = "どんなステージでも有利に\n戦いを進められるよ";
	public const string TEXT_GACHA_COMPLETE_04 = "ガチャの説明は以上だよ！";
	
	// チーム編成、銃装備、衣装着せ替え、のチュートリアルのために追加
	/**********************************************************************************************/
	
	public const string TUTORIAL_TEAM_GUN_COSTUME_CHANGE_FLOW_START = "teamFlowStart";
	
	/// <summary>
	/// Nine-page bubble at the middle menu position with setVisibleForAlertView. Its following key
	/// is TUTORIAL_TEAM_GUN_CHANGE_INFO.
	/// </summary>
	public const string TUTORIAL_TEAM_DESCRIPTION = "teamDescription";
	
	/// <summary>
	/// The bubble for this key points from the left at the object named info and is also flagged
	/// for alert view.
	/// </summary>
	public const string TUTORIAL_TEAM_GUN_CHANGE_INFO = "teamGunChangeInfo";
	
	public const string TUTORIAL_TEAM_GUN_CHANGE_BUTTON = "teamGunChangeButton";
	
	/// <summary>
	/// The arrow target is chosen by getGunObjNotArmed: the first gun whose weaponIcon child is
	/// inactive.
	/// </summary>
	public const string TUTORIAL_TEAM_GUN_CHANGE_SELECT = "teamGunChangeSelect";
	
	/// <summary>
	/// Points from below at Header/BackBtn. Three more team steps use that same path.
	/// </summary>
	public const string TUTORIAL_TEAM_GUN_CHANGE_OK_BACK = "teamGunChangeOkBack";
	
	public const string TUTORIAL_TEAM_GUN_COMPLETE = "teamGunComplete";
	
	public const string TUTORIAL_TEAM_COSTUME_CHANGE_BUTTON = "teamCostumeChangeButton";
	
	/// <summary>
	/// Two arrows at the same object named Target, one from the left and one from the right, both
	/// with the numeric argument -1.
	/// </summary>
	public const string TUTORIAL_TEAM_COSTUME_CHANGE_FLICK = "teamCostumeChangeFlick";
	
	public const string TUTORIAL_TEAM_COSTUME_CHANGE_OK_BACK = "teamCostumeChangeOkBack";
	
	public const string TUTORIAL_TEAM_COSTUME_COMPLETE = "teamCostumeComplete";
	
	public const string TUTORIAL_TEAM_COSTUME_BACK_TO_TOP = "teamCostumeBackToTop";
	
	public const string TUTORIAL_TEAM_COMPLETE_ALERT = "teamCompleteAlert";
	
	/// <summary>
	/// The stored value is teamCompleteGetMenu. Comparisons use the value, so saved steps and
	/// SendMessage payloads for this step carry that text.
	/// </summary>
	public const string TUTORIAL_TEAM_COMPLETE_MOVE_HOME = "teamCompleteGetMenu";
	
	/// <summary>
	/// YesButton confirmation that hands on TUTORIAL_TEAM_EDIT_FLOW_START, which opens the
	/// team-edit tutorial.
	/// </summary>
	public const string TUTORIAL_TEAM_COMPLETE_MOVE_HOME_CONFIRM = "teamCompleteMoveHomeConfirm";
	
	/// <summary>
	/// チーム編成の開始
	/// </summary>
	public const string TEXT_TEAM_GUN_COSTUME_CHANGE_FLOW_START_01 = "さっそく今回ゲットした\n銃と衣装を装備してみよう！";
	public const string TEXT_TEAM_GUN_COSTUME_CHANGE_FLOW_START_02 = "チーム編成ページにいこう";
	
	/// <summary>
	/// チーム編成説明
	/// </summary>
	public const string TEXT_TEAM_DESCRIPTION_01 = "チーム編成ページでは、\nチームの編成、キャラの着せ替え、";
	/// <summary>
	/// The nine _01.._09 pages are shown in sequence by one bubble. Adding a page needs the array
	/// in the TUTORIAL_TEAM_DESCRIPTION branch updated as well.
	/// </summary>
	public const string TEXT_TEAM_DESCRIPTION_02 = "そして銃の装備変更ができるよ";
	public const string TEXT_TEAM_DESCRIPTION_03 = "今は仲間が一人しかいないから\nポジション変更しかできないけど";
	public const string TEXT_TEAM_DESCRIPTION_04 = "仲間が増えてくると";
	public const string TEXT_TEAM_DESCRIPTION_05 = "どこに・誰を・何色の衣装で\n配置するかが";
	public const string TEXT_TEAM_DESCRIPTION_06 = "すごく重要になってくるよ";	
	public const string TEXT_TEAM_DESCRIPTION_07 = "チームメンバーの入れ替えについては、\nまた改めて説明するね。";	
	public const string TEXT_TEAM_DESCRIPTION_08 = "銃の装備は魔砲少女ごとに、\n着せ替えはチームごとに変更できるよ";
	public const string TEXT_TEAM_DESCRIPTION_09 = "じゃあさっそく\n銃を装備してみよう";

	/// <summary>
	/// Single-page texts for the four gun-equip steps, one constant per bubble, in the order those
	/// steps chain.
	/// </summary>
	public const string TEXT_TEAM_GUN_CHANGE_INFO = "魔砲少女の詳細画面を\n開いて";
	public const string TEXT_TEAM_GUN_CHANGE_BUTTON = "装備銃変更ボタンを押してね";
	public const string TEXT_TEAM_GUN_CHANGE_SELECT = "装備したい銃をえらんで";
	public const string TEXT_TEAM_GUN_CHANGE_OK_BACK = "「戻る」を押して装備変更は完了だよ";
	
	/// <summary>
	/// 銃に関する説明
	/// </summary>
	public const string TEXT_TEAM_GUN_COMPLETE_01 = "うまくできたね！さすが！";
	/// <summary>
	/// Eight pages shown by the TUTORIAL_TEAM_GUN_COMPLETE bubble. _03 to _06 describe the four gun
	/// parameters announced in _02.
	/// </summary>
	public const string TEXT_TEAM_GUN_COMPLETE_02 = "銃には4つのパラメータがあるよ";
	public const string TEXT_TEAM_GUN_COMPLETE_03 = "銃の威力をあらわす\n攻撃力";
	public const string TEXT_TEAM_GUN_COMPLETE_04 = "連続攻撃のスピードをあらわす\n連射力";
	public const string TEXT_TEAM_GUN_COMPLETE_05 = "補充できる弾の最大数を表す\n装弾数";
	public const string TEXT_TEAM_GUN_COMPLETE_06 = "弾の補充するスピードを表す\n装弾力";
	public const string TEXT_TEAM_GUN_COMPLETE_07 = "銃の種類によって、パラメータにも\n特徴があるから、";
	public const string TEXT_TEAM_GUN_COMPLETE_08 = "自分のスタイルに合った銃を\n探してみてね！";

	/// <summary>
	/// 衣装説明
	/// </summary>
	public const string TEXT_TEAM_COSTUME_CHANGE_BUTTON_01 = "次は着せ替えをやってみよう！";
	public const string TEXT_TEAM_COSTUME_CHANGE_BUTTON_02 = "着せ替えボタンを押してね。";
	public const string TEXT_TEAM_COSTUME_CHANGE_FLICK = "フリックで着せたい衣装を選んでね";
	public const string TEXT_TEAM_COSTUME_CHANGE_OK_BACK = "「戻る」を押して完了だよ！";
	
	/// <summary>
	/// _01 to _07 form the costume-complete bubble. _06 and _07 close the gun and costume part of
	/// the tutorial.
	/// </summary>
	public const string TEXT_TEAM_COSTUME_COMPLETE_01 = "うんうん！似合う！";
	public const string TEXT_TEAM_COSTUME_COMPLETE_02 = "チームで同じ色にして、\n特定の色に対して強いチームにしたり";
	public const string TEXT_TEAM_COSTUME_COMPLETE_03 = "逆に、いろんな色を揃えて\nどんな色の魔獣がきても";
	public const string TEXT_TEAM_COSTUME_COMPLETE_04 = "対応できるようにしたり\n戦略は色々考えられるね";
	public const string TEXT_TEAM_COSTUME_COMPLETE_05 = "色々試してみてね！";

	/// <summary>
	/// 銃・衣装説明終了
	/// </summary>
	public const string TEXT_TEAM_COSTUME_COMPLETE_06 = "銃の装備・着せ替えに\nついての説明は以上だよ";
	public const string TEXT_TEAM_COSTUME_COMPLETE_07 = "お疲れさま！それじゃあ、\n頑張って行きましょ〜！";
	
	/// <summary>
	/// ホームに戻るための誘導アラートチュートリアル
	/// </summary>
	public const string TEXT_TEAM_COMPLETE_ALERT_01 = "あ、ゴメン！\n大事なこと忘れてた！";
	/// <summary>
	/// Three-page alert bubble at the middle menu position, shown with setVisibleForAlertView.
	/// </summary>
	public const string TEXT_TEAM_COMPLETE_ALERT_02 = "チーム編成で変更を加えたら、\n必ず「戻る」を押して変更を確定してね。";
	public const string TEXT_TEAM_COMPLETE_ALERT_03 = "そうじゃないと変更内容が\n反映されないから注意してね。";
	
	/// <summary>
	/// ホーム画面に戻る画面
	/// </summary>
	public const string TEXT_TEAM_COMPLETE_MOVE_HOME_01 = "変更を確定して、冒険を始めよう！";
	/// <summary>
	/// Second page of the TUTORIAL_TEAM_COMPLETE_MOVE_HOME bubble, which points at Header/BackBtn.
	/// </summary>
	public const string TEXT_TEAM_COMPLETE_MOVE_HOME_02 = "まずは残りの魔砲少女を\n探しに行こう！";
	
	// チーム編成、仲間追加、位置変更、離脱、リーダー設定のチュートリアルのために追加
	/**********************************************************************************************/
	
	public const string TUTORIAL_TEAM_EDIT_FLOW_START = "teamEditFlowStart";
	
	/// <summary>
	/// The bubble for this key sits at (1.6, -2, 0), offset from the middle menu position, and has
	/// no arrow.
	/// </summary>
	public const string TUTORIAL_TEAM_ADD_MEMBER_DESCRIPTION = "teamAddMemberDescription";
	
	/// <summary>
	/// This key is what the TUTORIAL_TEAM_EDIT_FLOW_START bubble hands on. tutorialFlow matches no
	/// branch for it, so goOn with this key only writes the log line.
	/// </summary>
	public const string TUTORIAL_TEAM_ADD_FLOW_START = "teamAddFlowStart";
	
	/// <summary>
	/// Moving-arrow step: the arrow animates from the first non-member character frame to the
	/// object named hexagon2.
	/// </summary>
	public const string TUTORIAL_TEAM_ADD_MEMBER_TRY = "teamAddMemberTry";
	
	public const string TUTORIAL_TEAM_ADD_MEMBER_COMPLETE = "teamAddMemberComplete";
	
	/// <summary>
	/// One arrow is added for each child of PositionList, each at the object named hexagon followed
	/// by the index.
	/// </summary>
	public const string TUTORIAL_TEAM_CHANGE_POSITION_DESCRIPTION_SLOT = "teamChangePositionDescriptionSlot";
	
	/// <summary>
	/// Moving arrow from the first member slot without an active leader mark to the first unused
	/// supporter frame.
	/// </summary>
	public const string TUTORIAL_TEAM_CHANGE_POSITION_TRY = "teamChangePositionTry";
	
	public const string TUTORIAL_TEAM_CHANGE_POSITION_COMPLETE = "teamChangePositionComplete";
	
	/// <summary>
	/// The arrow target comes from getNonLeaderSlot. TUTORIAL_TEAM_REMOVE_MEMBER_SELECT_GIRL uses
	/// the same lookup.
	/// </summary>
	public const string TUTORIAL_TEAM_LEADER_SELECT_GIRL = "teamLeaderSelectGirl";
	
	public const string TUTORIAL_TEAM_LEADER_ICON = "teamLeaderIcon";
	
	public const string TUTORIAL_TEAM_LEADER_COMPLETE = "teamLeaderComplete";
	
	public const string TUTORIAL_TEAM_REMOVE_MEMBER_SELECT_GIRL = "teamRemoveMemberSelectGirl";
	
	/// <summary>
	/// Arrow from the right at RemoveBtn, with the bubble at (3.2, -2, 0).
	/// </summary>
	public const string TUTORIAL_TEAM_REMOVE_MEMBER_ICON = "teamRemoveMemberIcon";
	
	public const string TUTORIAL_TEAM_REMOVE_MEMBER_ICON_CONFIRM = "teamRemoveMemberIconConfirm";
	
	public const string TUTORIAL_TEAM_REMOVE_MEMBER_COMPLETE = "teamRemoveMemberComplete";
	
	/// <summary>
	/// Looked up by the bare name BackBtn rather than the Header/BackBtn path, so GameObject.Find
	/// returns any active object with that name.
	/// </summary>
	public const string TUTORIAL_TEAM_EDIT_COMPLETE_MOVE_HOME = "teamEditCompleteMoveHome";

	/// <summary>
	/// Arrow-only pointer at NoButton. Its following key is TUTORIAL_COMPLETE.
	/// </summary>
	public const string TUTORIAL_TEAM_EDIT_COMPLETE_MOVE_HOME_CANCEL = "teamEditCompleteMoveHomeCancel";
	
	/// チーム編成の開始
	public const string TEXT_TEAM_EDIT_FLOW_START_01 = "仲間が増えたから\nチーム編成の方法を教えるね！";
	public const string TEXT_TEAM_EDIT_FLOW_START_02 = "チーム画面に行こう！";
	
	/// 仲間入れ替えの説明
	public const string TEXT_TEAM_ADD_MEMBER_DESCRIPTION_01 = "チームには助っ人を除いて最大3人まで\nメンバーを入れることができるよ";
	/// <summary>
	/// Second page of the team-add explanation bubble, which is placed at (1.6, -2, 0).
	/// </summary>
	public const string TEXT_TEAM_ADD_MEMBER_DESCRIPTION_02 = "さっそくチームにメンバーを入れてみよう。";
	
	/// 仲間を入れ替えてみよう
	public const string TEXT_TEAM_ADD_MEMBER_TRY_01 = "チームに新しくメンバーを追加するには\n右側のパネルからメンバーをえらんで";
	public const string TEXT_TEAM_ADD_MEMBER_TRY_02 = "長押しして出てくるキャラクターを\n配置したいスロットまでドラッグ！";
	public const string TEXT_TEAM_ADD_MEMBER_TRY_03 = "やってみよう！";
	
	/// チーム追加成功
	public const string TEXT_TEAM_ADD_MEMBER_COMPLETE_01 = "うまくできたね！";
	/// <summary>
	/// Second page of the add-member completion bubble, which hands on the slot explanation.
	/// </summary>
	public const string TEXT_TEAM_ADD_MEMBER_COMPLETE_02 = "次は配置変更をやってみよう！";
	
	/// 配置変更の説明
	public const string TEXT_TEAM_CHANGE_POSITION_DESCRIPTION_SLOT_01 = "左側の魔法陣に配置された\n8つのスロットに";
	public const string TEXT_TEAM_CHANGE_POSITION_DESCRIPTION_SLOT_02 = "自由に魔砲少女を配置することができるよ";
	
	/// 配置変更を試してみる
	public const string TEXT_TEAM_CHANGE_POSITION_TRY_01 = "配置を変更するには、\n魔法陣に配置された魔砲少女を";
	public const string TEXT_TEAM_CHANGE_POSITION_TRY_02 = "変更したいスロットまでドラッグして\n指を離せばOK！";
	public const string TEXT_TEAM_CHANGE_POSITION_TRY_03 = "やってみよう！";

	/// 配置変更成功
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_01 = "よくできました！";
	/// <summary>
	/// _01 to _08 form the leader explanation that is shown before the player picks a leader.
	/// </summary>
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_02 = "チームリーダーについても説明しておくね";
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_03 = "チームにはそれぞれ\nチームリーダーを設定できるよ";
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_04 = "チームリーダーになった魔砲少女は\nそのチームで着ている衣装の力を";
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_05 = "最大限に引き出した\nリーダースキルを発揮できるようになるよ";
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_06 = "リーダースキルは衣装ごとに違うから\n新しい衣装を手に入れたときは";
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_07 = "チェックしてみてね！";
	public const string TEXT_TEAM_CHANGE_POSITION_COMPLETE_08 = "チームリーダーを設定してみよう！";
	
	/// チームリーダー設定の魔砲少女を選択
	public const string TEXT_TEAM_LEADER_SELECT_GIRL = "リーダーにしたい魔砲少女をタップして";
	
	/// チームリーダー設定アイコンをタップ
	public const string TEXT_TEAM_LEADER_ICON = "頭上に出てくるリーダーアイコンを\nタップしよう";
	
	/// チームリーダー設定完了、離脱の説明
	public const string TEXT_TEAM_LEADER_COMPLETE_01 = "これでチームリーダーの設定は完了だよ";
	public const string TEXT_TEAM_LEADER_COMPLETE_02 = "いつでも変更できるから\n色々試してみてね♪";
	/// <summary>
	/// Last page of the leader-complete bubble, which leads into the member-removal steps.
	/// </summary>
	public const string TEXT_TEAM_LEADER_COMPLETE_03 = "最後に\nチームから魔砲少女を外す方法を教えるよ";
	
	/// 離脱の魔砲少女を選択
	public const string TEXT_TEAM_REMOVE_MEMBER_SELECT_GIRL = "外したい魔砲少女をタップして";
	
	/// 離脱アイコンをタップ
	public const string TEXT_TEAM_REMOVE_MEMBER_ICON = "頭上に出てくるOUTアイコンをタップしよう";
	
	/// 離脱成功、終了
	public const string TEXT_TEAM_REMOVE_MEMBER_COMPLETE_01 = "これで外れたよ！";
	public const string TEXT_TEAM_REMOVE_MEMBER_COMPLETE_02 = "チーム編成をどう組むかが\n魔獣との戦いで大きなカギになるから";
	public const string TEXT_TEAM_REMOVE_MEMBER_COMPLETE_03 = "チーム編成のやり方は\nぜひともマスターしておいて欲しいな";
	
	/// ホーム画面に戻る
	public const string TEXT_TEAM_EDIT_COMPLETE_MOVE_HOME = "戻るボタンを押してホームに戻ろう！\n今回は変更を確定しないでおくね";
	
	
	
	/// <summary>
	/// Final key. Its bubble passes string.Empty as the following key. updateCheckPoint skips the
	/// tutorial API log for exactly this value but still sends analytics and writes PlayerPrefs.
	/// </summary>
	public const string TUTORIAL_COMPLETE = "tutorialComplete";
	
	/// <summary>
	/// チュートリアル、終了時
	/// </summary>
	public const string TUTORIAL_COMPLETE_01 = "これでチュートリアルは完了！\nお疲れさま！";
	/// <summary>
	/// These hold bubble text even though they carry the TUTORIAL_ prefix used elsewhere for keys.
	/// They are the three pages of the final bubble.
	/// </summary>
	public const string TUTORIAL_COMPLETE_02 = "それじゃあ、がんばっていきましょー！！";
	public const string TUTORIAL_COMPLETE_03 = "まずは残りの魔砲少女を\n仲間にしよう！";
	
	/// <summary>
	/// チュートリアルスタート通知を受け取った際の処理実行先オブジェクトの参照先
	/// </summary>
	public GameObject callback;
	
	/// <summary>
	/// ゲームコントローラー
	/// </summary>
	private GameCtrl mGameCtrl;
	
	/// <summary>
	/// チュートリアル用のウィンドウのプレハブ
	/// </summary>
	public GameObject _TutorialPref;
	
	/// <summary>
	/// チュートリアルウィンドウ表示中
	/// </summary>
	public bool isShowingWindow;
	
	/// <summary>
	/// テスト用のユーザー名表示テキストメッシュ
	/// </summary>
	public TextMesh userNameSample;
	
	/// <summary>
	/// デバッグ用ステップ設定フラグ
	/// </summary>
	public bool setStep;
	
	/// <summary>
	/// デバッグ用ステップ文字列
	/// </summary>
	public string stepString;
	
	/// <summary>
	/// バトルゲーム中
	/// </summary>
	public bool isBattle;
	
	/// <summary>
	/// メニュー領域
	/// </summary>
	private GameObject _MenuArea;
	
	/// <summary>
	/// ガチャ完成の文言
	/// </summary>
	private string TEXT_GACHA_COMPLETE_GET_MENU = "ホーム画面に戻ろう！";
	
	/// <summary>
	/// アイテムをプレイヤーが持っているかのチェック完了フラグ
	/// </summary>
	private bool isItemCheckDone;
	
	/// <summary>
	/// フキダシの座標Top バトルゲーム
	/// </summary>
	private Vector3 FUKIDASHI_POS_TOP = new Vector3(0f, 4.0f, 0f);
	
	/// <summary>
	/// フキダシの座標Middle バトルゲーム
	/// </summary>
	private Vector3 FUKIDASHI_POS_MIDDLE = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// フキダシの座標Bottom バトルゲーム
	/// </summary>
	private Vector3 FUKIDASHI_POS_BOTTOM = new Vector3(0f, -4.0f, 0f);
	
	
	
	/// <summary>
	/// フキダシの座標Top メニュー画面
	/// </summary>
	private Vector3 FUKIDASHI_POS_TOP_MENU = new Vector3(0f, 3.0f, 0f);
	
	/// <summary>
	/// フキダシの座標Middle メニュー画面
	/// </summary>
	private Vector3 FUKIDASHI_POS_MIDDLE_MENU = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// フキダシの座標Bottom メニュー画面
	/// </summary>
	private Vector3 FUKIDASHI_POS_BOTTOM_MENU = new Vector3(0f, -3.0f, 0f);
	
	/// <summary>
	/// Start
	/// </summary>
	void Start () {
		//　デバッグ用ステップ設定
		if (setStep) {
			// Debug path, enabled by setStep in the inspector. It marks the tutorial as unfinished
			// (flag 0) and saves stepString as the current step, so getTutorialStep then returns
			// stepString.
			PlayerPrefs.SetInt(TutorialManager.TUTORIAL_COMPLETE_FLG, 0);
			// updateCheckPoint is used rather than setTutorialStep, so this debug write is also
			// reported to analytics and, unless it equals TUTORIAL_COMPLETE, to the tutorial API.
			updateCheckPoint(stepString);
		}
		//　ゲームコントローラーを取得
		mGameCtrl = gameObject.GetComponent<GameCtrl>();
	}
	
	/// <summary>
	/// チュートリアルが完了したかどうかを判定
	/// 0:チュートリアル未完了 1:チュートリアル完了
	/// </summary>
	/// <returns>
	/// 判定フラグ
	/// </returns>
	public int checkIsTutorialCompleted () {
		//　完了フラグを取得
		int r = PlayerPrefs.GetInt(TUTORIAL_COMPLETE_FLG);
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install reads as not
		// completed. Any other stored value is passed through unchanged.
		return r;
	}
	
	/// <summary>
	/// チュートリアル完了処理
	/// チュートリアル完了フラグを立てる
	/// </summary>
	public void setTutorialCompleted () {
		// Writes only 1. Nothing here touches the step string. Within this class, only Start's
		// debug path writes 0.
		PlayerPrefs.SetInt(TUTORIAL_COMPLETE_FLG, 1);
	}
	
	/// <summary>
	/// 完了チェックポイントを獲得
	/// </summary>
	/// <returns>
	/// チェックポイント文言
	/// </returns>
	public string getTutorialStep () {
		// PlayerPrefs.GetString returns an empty string when no step has been saved. Callers
		// comparing that result with step keys then match none of them.
		string retTutoStep = PlayerPrefs.GetString(TUTORIAL_STEP);
		return retTutoStep;
	}
	
	/// <summary>
	/// チュートリアルステップを設定
	/// </summary>
	/// <param name='pString'>
	/// 更新するチュートリアルステップ文言
	/// </param>
	public void setTutorialStep (string pString) {
		// Writes the same key as updateCheckPoint but sends no analytics event and no tutorial
		// log.
		PlayerPrefs.SetString(TUTORIAL_STEP, pString);
	}
	
	/// <summary>
	/// 指定のチュートリアルシーンを開始する
	/// </summary>
	/// <param name='pScene'>
	/// 遷移するチュートリアルのシーン名 空の場合は現在のシーン
	/// </param>
	public void goOn (string pScene = "") {
		// An empty string, which is the default, means resume from mScene. targetBtnTapped
		// overwrites mScene, and it starts as TUTORIAL_BATTLE_ROTATION unless set in the
		// inspector. A null argument is not treated as empty: it reaches tutorialFlow, matches no
		// key and only logs.
		if (pScene != string.Empty) {
			// Example: goOn("battleShot") opens the shot bubble directly and leaves mScene as it
			// was.
			tutorialFlow(pScene);
		} else {
			tutorialFlow(mScene);
		}
	}
	
	/// <summary>
	/// チュートリアルスタート通知を受け取った際の処理実行先オブジェクトを参照させる
	/// </summary>
	/// <param name='pCallbackObj'>
	/// コールバックメッセージを受け取るゲームオブジェクト
	/// </param>
	public void setCallback (GameObject pCallbackObj) {
		// The receiver is kept for targetBtnTapped. isBattle is recomputed on every call from
		// whether the receiver carries a BattleGameManager.
		callback = pCallbackObj;
		if (callback.GetComponent<BattleGameManager>() != null) {
			//　バトルゲーム実行中だったら
			isBattle = true;
		} else {
			//　バトルゲーム実行中ではない場合
			isBattle = false;
		}
	}
	
	/// <summary>
	/// チュートリアルウィンドウ(フキダシ)を開く
	/// </summary>
	TutorialWindowCtrl openTutorialWindow () {
		//　生成
		GameObject tuto = Instantiate(_TutorialPref) as GameObject;
		// Instantiate gives the copy a (Clone) suffix, and this line restores the prefab's name.
		// Each call creates a new bubble object; this method does not remove earlier ones.
		tuto.name = _TutorialPref.name;
		//　吹き出し部分のクラスのインスタンスを返す
		return tuto.GetComponent<TutorialWindowCtrl>();
	}
	
	/// <summary>
	/// チュートリアルの対象のボタンが押された時に呼ばれる
	/// </summary>
	/// <param name='pNextScene'>
	/// 次のシーン
	/// </param>
	public void targetBtnTapped (string pNextScene) {
		// mScene is written before the message is sent, so a receiver that calls goOn() with no
		// argument inside callbackTutorial already gets the new key.
		mScene = pNextScene;
		// DontRequireReceiver makes SendMessage silent when no component on the receiver has
		// callbackTutorial. callback must have been set by setCallback first.
		callback.SendMessage("callbackTutorial", mScene, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// スキル説明を再試行する
	/// </summary>
	private void retrySkillTutorial () {
		// Target of the Invoke in the TUTORIAL_BATTLE_SKILL branch. Re-running that branch is what
		// makes the wait repeat every 0.5 seconds.
		tutorialFlow(TUTORIAL_BATTLE_SKILL);
	}
	
	/// <summary>
	/// 指定のシーンに応じたチュートリアルウィンドウを表示
	/// </summary>
	/// <param name='pScene'>
	/// Scene
	/// </param>
	private void tutorialFlow (string pScene) {
		// Dispatches by exact, case-sensitive string equality over an else-if chain; a key with no
		// branch ends after this log. Each branch builds a fresh window and gives init the key of
		// the following step, so the chain of next keys, not the order of branches, defines the
		// order. Example: TUTORIAL_BATTLE_ROTATION hands on TUTORIAL_BATTLE_SHOT, which hands on
		// TUTORIAL_BATTLE_CONGRATS_SHOT.
		Debug.Log("pScene:" + pScene);
		//　---------------------------------
		//　回転ボタンの説明
		//　---------------------------------
		if (pScene == TUTORIAL_BATTLE_ROTATION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_SHOT);
			//　フキダシウィンドウ設定(表示座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE, Vector3.one);
			//　矢印を設定
			//　(BtnRotateLeft・BtnRotateRightそれぞれに表示)
			window.setArrow(GameObject.Find("BtnRotateLeft"), TutorialWindowCtrl.ARROW_FROM.TOP, 2f, true, false);
			// Each rotate button gets its own arrow on the same bubble, both from the top with
			// identical arguments.
			window.setArrow(GameObject.Find("BtnRotateRight"), TutorialWindowCtrl.ARROW_FROM.TOP, 2f, true, false);
			//　ウィンドウにテキストをセット(文言)
			window.setText(TEXT_BATTLE_ROTATION);
			//　もっと詳しく表示
			window.setAdult();
		}
		//　---------------------------------
		//　射撃ボタンの説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_SHOT) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_CONGRATS_SHOT);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnShot"), TutorialWindowCtrl.ARROW_FROM.TOP, 2f, true, false);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_BATTLE_SHOT);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　射撃成功
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_CONGRATS_SHOT) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_RELOAD);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE, Vector3.one);
			//　ウィンドウにテキストをセット(文言)
			window.setText(TEXT_BATTLE_CONGRATS_SHOT);
			//　もっと詳しく表示
			window.setAdult();
		}
		//　---------------------------------
		//　リロードボタンの説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_RELOAD) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_DEADLINE_LIFE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_TOP, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("MagicCircle"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, false, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_RELOAD_01, TEXT_BATTLE_RELOAD_02, TEXT_BATTLE_RELOAD_03 };
			// Passing an array gives the bubble several pages. Single-page steps pass a plain
			// string to setText instead.
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　デッドラインライフの説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_DEADLINE_LIFE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_COLOR_MATCH);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("deadLine"), TutorialWindowCtrl.ARROW_FROM.LEFT, 6f, false, true);
			// Second arrow on the same bubble, from below at LifeGroup, alongside the one from the
			// left at deadLine.
			window.setArrow(GameObject.Find("LifeGroup"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1.5f, false, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_DEADLINE_LIFE_01, TEXT_BATTLE_DEADLINE_LIFE_02 };
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　同色マッチの説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_COLOR_MATCH) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_CONGRATS_COLOR_MATCH);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_COLOR_MATCH_01, TEXT_BATTLE_COLOR_MATCH_02 };
			// This step has no arrow. The two colour-match pages are shown at the battle bottom
			// position.
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　同色マッチの成功からの説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_CONGRATS_COLOR_MATCH) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_COLOR_MATCH_DESCRIPTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_BATTLE_CONGRATS_COLOR_MATCH_01);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　同色マッチの説明 完成
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_COLOR_MATCH_DESCRIPTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_ITEM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_CONGRATS_COLOR_MATCH_02, TEXT_BATTLE_CONGRATS_COLOR_MATCH_03 };
			// _02 and _03 are shown here; the praise page _01 was shown by the previous step.
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　アイテムの説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_ITEM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_SKILL);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_ITEM_01, TEXT_BATTLE_ITEM_02, TEXT_BATTLE_ITEM_03, TEXT_BATTLE_ITEM_04, TEXT_BATTLE_ITEM_05 };
			// Five pages, shown in the order of the _01.._05 constants.
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　スキル説明を 発動可能状態のボタンを探して取得、あれば表示させる
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_SKILL) {
			// The arrow needs a concrete slot object, so no window is opened until a slot's gauge
			// qualifies.
			GameObject slot = getSkilLReadyBtnSlot();
			//　ボタン未取得の場合は0.5秒後に再試行
			if (slot == null) {
				// No slot has reached 100 yet. retrySkillTutorial runs in 0.5 seconds and
				// re-enters this branch, so polling continues at that interval until a slot is
				// found or this object is destroyed.
				Invoke("retrySkillTutorial", 0.5f);
				// Without this return, the code below would open a window and read slot.name on a
				// null slot.
				return;
			}
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_CONGRATS_SKILL);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_TOP, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			Debug.Log("btnSlot:" + slot.name);
			// The arrow goes on whichever slot getSkilLReadyBtnSlot found first, not on a fixed
			// button name.
			window.setArrow(slot, TutorialWindowCtrl.ARROW_FROM.TOP, 3f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_SKILL_01, TEXT_BATTLE_SKILL_02 };
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　スキル成功
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_CONGRATS_SKILL) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_FEVER_DESCRIPTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_BATTLE_CONGRATS_SKILL);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　フィーバー説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_FEVER_DESCRIPTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_FEVER_DESCRIPTION_GAUGE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_FEVER_DESCRIPTION_01, TEXT_BATTLE_FEVER_DESCRIPTION_02 };
			// Two fever pages with no arrow. The gauge arrow belongs to the following step.
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　フィーバーゲージ説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_FEVER_DESCRIPTION_GAUGE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_FEVER_READY);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("_Camera_UI/Gauge"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 2f, false, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_BATTLE_FEVER_DESCRIPTION_GAUGE);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　フィーバー使用法説明
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_FEVER_READY) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_CONGRATS_FEVER);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("Boy_pnl"), TutorialWindowCtrl.ARROW_FROM.LEFT, 1f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_FEVER_READY_01, TEXT_BATTLE_FEVER_READY_02 };
			// Two pages, shown with an arrow from the left at Boy_pnl and the numeric argument 1.
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　フィーバーステージ完成
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_CONGRATS_FEVER) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_FIRST_BATTLE_DONE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_BATTLE_CONGRATS_FEVER_01, TEXT_BATTLE_CONGRATS_FEVER_02 };
			// After these pages the bubble's following key is TUTORIAL_FIRST_BATTLE_DONE, whose
			// branch below opens nothing.
			window.setText(text);
			//　もっと詳しく文言を表示
			window.setAdult();
		}
		//　---------------------------------
		//　初回バトル終了時は何も表示しない
		//　---------------------------------
		else if (pScene == TUTORIAL_FIRST_BATTLE_DONE) {
		}
		
		//***************************************************
		//*        エリア選択からのチュートリアル
		//***************************************************
		
		//　---------------------------------
		//　ユーザー名入力前の説明
		//　---------------------------------
		else if (pScene == TUTORIAL_USER_NAME_INPUT) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_USER_NAME_CONFIRM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_USER_NAME_INPUT);
		}
		//　---------------------------------
		//　ユーザー名入力後の説明
		//　---------------------------------
		else if (pScene == TUTORIAL_USER_NAME_CONFIRM) {
			//　名前を挿入する
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_MISSION_FLOW_START);
			//　ユーザーの名前をここでセット
			string text = TEXT_USER_NAME_CONFIRM.Replace("◯◯", GameCtrl.GetInstance().getPlayer().playerName);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(text);
		}
		//　---------------------------------
		//　ミッションフロー説明開始
		//　---------------------------------
		else if (pScene == TUTORIAL_MISSION_FLOW_START) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_AREA_SELECTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMenuMission"), TutorialWindowCtrl.ARROW_FROM.LEFT, 2f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_MISSION_FLOW_START);
			//　対象ボタンを最前面に表示
			window.setBtnAlwaysFront();
		}
		//　---------------------------------
		//　エリア選択
		//　---------------------------------
		else if (pScene == TUTORIAL_AREA_SELECTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_HELPER_SELECTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_AREA_SELECTION_01, TEXT_AREA_SELECTION_02 };
			// Two pages with no arrow. The following key is TUTORIAL_HELPER_SELECTION.
			window.setText(text);
		}
		//　---------------------------------
		//　ミッション選択
		//　---------------------------------
		else if (pScene == TUTORIAL_MISSION_SELECTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_STAGE_SELECTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMissions"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　対象ボタンを最前面に表示
			window.setBtnAlwaysFront();
		}
		//　---------------------------------
		//　ステージの選択
		//　---------------------------------
		else if (pScene == TUTORIAL_STAGE_SELECTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_HELPER_SELECTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnStages"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　対象ボタンを最前面に表示
			window.setBtnAlwaysFront();
		}
		//　---------------------------------
		//　助っ人選択説明
		//　---------------------------------
		else if (pScene == TUTORIAL_HELPER_SELECTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_HELPER_SELECTION_SET);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_HELPER_SELECTION);
		}
		//　---------------------------------
		//　助っ人選択
		//　---------------------------------
		else if (pScene == TUTORIAL_HELPER_SELECTION_SET) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_SELECTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(getHelper(), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1.5f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_HELPER_SELECTION_SET);
		}
		//　---------------------------------
		//　チーム選択
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_SELECTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_BATTLE_DO_YOURSELF);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_TOP_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("start"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_SELECTION_01, TEXT_TEAM_SELECTION_02 };
			// Two pages at the top menu position. The following key is
			// TUTORIAL_BATTLE_DO_YOURSELF.
			window.setText(text);
		}
		//　---------------------------------
		//　バトルゲームスタート
		//　---------------------------------
		else if (pScene == TUTORIAL_BATTLE_DO_YOURSELF) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_SECOND_BATTLE_DONE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_BATTLE_DO_YOURSELF);
		}
		
		//***************************************************
		//*        合成と強化からのチュートリアル
		//***************************************************
		
		//　---------------------------------
		//　強化合成スタート
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_FLOW_START) {
			// Started before the window opens. StartCoroutine runs checkItems up to its first
			// yield at once, so the loading indicator and the item check begin in this same call.
			// It uses mGameCtrl, which Start assigns, so this step must not be dispatched before
			// Start.
			StartCoroutine(checkItems());
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GIRL_START);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMenuComposition"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_UNION_FLOW_START_01, TEXT_UNION_FLOW_START_02 };
			window.setText(text);
		}
		//　---------------------------------
		//　強化合成説明スタート
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GIRL_START) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　魔砲少女の強化が完了済みの場合は銃合成から開始
			if (getTutorialStep() == TUTORIAL_UNION_GIRL_COMPLETE) {
				//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
				window.init(this.gameObject, TUTORIAL_UNION_GUN_BASE);
				//　欠けの座標を設定
				//　(対象GameObject・欠け座標・遷移先)
				window.setArrow(GameObject.Find("BtnGunsUnion"), TutorialWindowCtrl.ARROW_FROM.LEFT, 2.5f, true, true);
				//　ウィンドウにテキストをセット
				var text = new[] { TEXT_UNION_GUN_START_01, TEXT_UNION_GUN_START_02 };
				// Resume path: the same arrow and two pages as the TUTORIAL_UNION_GUN_START
				// branch, at the bottom menu position set above the if.
				window.setText(text);
			} else {
				//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
				window.init(this.gameObject, TUTORIAL_UNION_GIRL_BASE);
				//　欠けの座標を設定
				//　(対象GameObject・欠け座標・遷移先)
				window.setArrow(GameObject.Find("BtnGirlsPowerUp"), TutorialWindowCtrl.ARROW_FROM.LEFT, 4f, true, true);
				//　ウィンドウにテキストをセット
				window.setText(TEXT_UNION_GIRL_START);
			}
		}
		//　---------------------------------
		//　ベース魔砲少女選択
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GIRL_BASE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GIRL_ITEM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GIRL_BASE);
		}
		//　---------------------------------
		//　素材選択
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GIRL_ITEM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GIRL_SELECT_MATERIAL);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnHexagon"), TutorialWindowCtrl.ARROW_FROM.TOP, 4f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GIRL_ITEM);
		}
		//　---------------------------------
		//　素材選択実行チュートリアル
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GIRL_SELECT_MATERIAL) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GIRL_OK_MATERIAL);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnItemIcon"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
		}
		//　---------------------------------
		//　素材決定チュートリアル
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GIRL_OK_MATERIAL) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GIRL_FIX_UNION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnOK"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GIRL_OK_ITEM);
		}
		//　---------------------------------
		//　合成実行チュートリアル
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GIRL_FIX_UNION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GIRL_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			//　ボタン位置にぶつかるので、少し左に移動
			Vector3 fukidashi_pos = FUKIDASHI_POS_BOTTOM_MENU;
			// Works on a copy of the bottom menu position moved 2 units left: (0, -3, 0) becomes
			// (-2, -3, 0). Vector3 is a struct, so the field itself is unchanged.
			fukidashi_pos.x -= 2f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnPowerUp"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GIRL_FIX_UNION);
		}
		//　---------------------------------
		//　合成終了
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GIRL_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_BACK_TO_BASE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_UNION_GIRL_COMPLETE_01, TEXT_UNION_GIRL_COMPLETE_02, TEXT_UNION_GIRL_COMPLETE_03, TEXT_UNION_GIRL_COMPLETE_04 };
			window.setText(text);
		}
		//　---------------------------------
		//　ベース選択に戻る
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_BACK_TO_BASE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_BACK_TO_UNION_TOP);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnBack"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GIRL_BACK_TO_BASE);
		}
		//　---------------------------------
		//　強化合成に戻る
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_BACK_TO_UNION_TOP) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_START);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnBack"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
		}
		//　---------------------------------
		//　強化合成説明スタート(銃)
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_START) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_BASE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnGunsUnion"), TutorialWindowCtrl.ARROW_FROM.LEFT, 2.5f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_UNION_GUN_START_01, TEXT_UNION_GUN_START_02 };
			window.setText(text);
		}
		//　---------------------------------
		//　ベース銃選択
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_BASE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_ITEM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnGunIcon"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GUN_BASE);
		}
		//　---------------------------------
		//　素材選択
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_ITEM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_SELECT_MATERIAL);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnHexagon"), TutorialWindowCtrl.ARROW_FROM.RIGHT, 4f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GUN_SELECT_MATERIAL);
		}
		//　---------------------------------
		//　素材選択実行チュートリアル
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_SELECT_MATERIAL) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_OK_ITEM);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			GameObject target = getBtnGunIconMaterial();
			// target is the first icon that is neither equipped nor the base gun, as found in the
			// material selection list.
			window.setArrow(target, TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
		}
		//　---------------------------------
		//　素材決定チュートリアル
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_OK_ITEM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_FIX_UNION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnOK"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GUN_OK_ITEM);
		}
		//　---------------------------------
		//　合成実行チュートリアル
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_FIX_UNION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_CONFIRM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			//　ボタン位置にぶつかるので、少し左に移動
			Vector3 fukidashi_pos = FUKIDASHI_POS_BOTTOM_MENU;
			// Same 2-unit left shift as the girl synthesis step, giving (-2, -3, 0). The field is
			// untouched because Vector3 is copied.
			fukidashi_pos.x -= 2f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnUnion"), TutorialWindowCtrl.ARROW_FROM.RIGHT, 2.5f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_UNION_GUN_FIX_UNION_01, TEXT_UNION_GUN_FIX_UNION_02, TEXT_UNION_GUN_FIX_UNION_03, TEXT_UNION_GUN_FIX_UNION_04 };
			window.setText(text);
		}
		//　---------------------------------
		//　アラートで確認
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_CONFIRM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("YesButton"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　合成結果の説明
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_GUN_DESCRIPTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_GUN_COMPLETE);
		}
		//　---------------------------------
		//　合成結果の説明
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_GUN_DESCRIPTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_COMPLETE_GET_MENU);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_UNION_GUN_DESCRIPTION_01, TEXT_UNION_GUN_DESCRIPTION_02, TEXT_UNION_GUN_DESCRIPTION_03, TEXT_UNION_GUN_DESCRIPTION_04, TEXT_UNION_GUN_DESCRIPTION_05, TEXT_UNION_GUN_DESCRIPTION_06 };
			window.setText(text);
		}
		//　---------------------------------
		//　合成説明終了
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_COMPLETE_GET_MENU) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_UNION_COMPLETE_MOVE_HOME);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnGetMenu"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_COMPLETE_BTN_GET_MENU);
		}
		//　---------------------------------
		//　合成説明終了
		//　---------------------------------
		else if (pScene == TUTORIAL_UNION_COMPLETE_MOVE_HOME) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_FLOW_START);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMenuHome"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
		}
		
		//***************************************************
		//*		ガチャチュートリアル
		//***************************************************
		
		//　---------------------------------
		//　ガチャ説明開始
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_FLOW_START) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　銃ガチャ終了済みの場合は衣装ガチャから開始
			if (getTutorialStep() == TUTORIAL_STEP_GACHA_GUN_COMPLETE) {
				// Resume case. When the saved step equals TUTORIAL_STEP_GACHA_GUN_COMPLETE, the
				// bubble still shows the two opening pages and the arrow below, but its following
				// key jumps to the costume gacha, past the description and gun gacha.
				window.init(this.gameObject, TUTORIAL_GACHA_TRY_COSTUME);
			} else {
				//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
				window.init(this.gameObject, TUTORIAL_GACHA_DESCRIPTION);
			}
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMenuGacha"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_GACHA_FLOW_START_01, TEXT_GACHA_FLOW_START_02 };
			// The same two pages and BtnMenuGacha arrow are used for both the fresh start and the
			// resume case.
			window.setText(text);
		}
		//　---------------------------------
		//　ガチャ説明
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_DESCRIPTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_GUN);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_GACHA_DESCRIPTION_01, TEXT_GACHA_DESCRIPTION_02, TEXT_GACHA_DESCRIPTION_03, TEXT_GACHA_DESCRIPTION_04, TEXT_GACHA_DESCRIPTION_05, TEXT_GACHA_DESCRIPTION_06 };
			window.setText(text);
		}
		//　---------------------------------
		//　銃ガチャ試行説明
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_GUN) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_GUN_CONFIRM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			//　ボタンと位置がぶつからないように、少し左に移動
			Vector3 fukidashi_pos = FUKIDASHI_POS_BOTTOM_MENU;
			// 1.5 units left: (0, -3, 0) becomes (-1.5, -3, 0) for this bubble only.
			fukidashi_pos.x -= 1.5f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnNormal"), TutorialWindowCtrl.ARROW_FROM.TOP, 4f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_GACHA_TRY_GUN);
		}
		//　---------------------------------
		//　決定アラート確認
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_GUN_CONFIRM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_GUN_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("YesButton"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　銃ガチャ試行結果説明
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_GUN_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_GUN_BACK);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_TOP_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_GACHA_TRY_GUN_COMPLETE_01, TEXT_GACHA_TRY_GUN_COMPLETE_02, TEXT_GACHA_TRY_GUN_COMPLETE_03 };
			// Three result pages at the top menu position.
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　銃ガチャ試行結果から戻る
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_GUN_BACK) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_COSTUME);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_TOP_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("GunView(Clone)/BackBtn"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　衣装ガチャ試行説明
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_COSTUME) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_COSTUME_CONFIRM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnRareCos"), TutorialWindowCtrl.ARROW_FROM.TOP, 4f, true, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_GACHA_TRY_COSTUME);
		}
		//　---------------------------------
		//　決定アラート確認
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_COSTUME_CONFIRM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_COSTUME_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("YesButton"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　衣装ガチャ試行結果説明
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_COSTUME_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_TRY_COSTUME_BACK);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_GACHA_COMPLETE_01, TEXT_GACHA_COMPLETE_02, TEXT_GACHA_COMPLETE_03 };
			// Three costume result pages, flagged for alert view below.
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　衣装ガチャ試行結果から戻る
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_TRY_COSTUME_BACK) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_COMPLETE_GET_MENU);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_TOP_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("CosView(Clone)/BackBtn"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　ガチャ説明終了
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_COMPLETE_GET_MENU) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_GACHA_COMPLETE_MOVE_HOME);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnGetMenu"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_UNION_COMPLETE_BTN_GET_MENU);
		}
		//　---------------------------------
		//　ガチャ説明終了
		//　---------------------------------
		else if (pScene == TUTORIAL_GACHA_COMPLETE_MOVE_HOME) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_GUN_COSTUME_CHANGE_FLOW_START);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMenuHome"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
		}
		
		//***************************************************
		//*       チーム編成、着せ替え、銃装備のチュートリアル
		//***************************************************
		
		//　---------------------------------
		//　チーム編成、着せ替え、銃装備開始
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_GUN_COSTUME_CHANGE_FLOW_START) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_DESCRIPTION);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMenuTeam"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_GUN_COSTUME_CHANGE_FLOW_START_01, TEXT_TEAM_GUN_COSTUME_CHANGE_FLOW_START_02 };
			window.setText(text);
		}
		//　---------------------------------
		//　チーム編成、着せ替え、銃装備説明
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_DESCRIPTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_GUN_CHANGE_INFO);
			//　ボタンと被るので、少し左に移動
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			fukidashi_pos.x -= 3.2f;
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_DESCRIPTION_01, TEXT_TEAM_DESCRIPTION_02, TEXT_TEAM_DESCRIPTION_03, TEXT_TEAM_DESCRIPTION_04, TEXT_TEAM_DESCRIPTION_05, TEXT_TEAM_DESCRIPTION_06, TEXT_TEAM_DESCRIPTION_07, TEXT_TEAM_DESCRIPTION_08, TEXT_TEAM_DESCRIPTION_09 };
			// Nine pages at the middle menu position, shown with setVisibleForAlertView.
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　銃装備説明
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_GUN_CHANGE_INFO) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_GUN_CHANGE_BUTTON);
			//　ボタンと被るので、少し左に移動
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			fukidashi_pos.x -= 3.2f;
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("info"), TutorialWindowCtrl.ARROW_FROM.LEFT, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_GUN_CHANGE_INFO);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　銃装備変更ボタン
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_GUN_CHANGE_BUTTON) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_GUN_CHANGE_SELECT);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnGun"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_GUN_CHANGE_BUTTON);
		}
		//　---------------------------------
		//　装備する銃の選択
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_GUN_CHANGE_SELECT) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_GUN_CHANGE_OK_BACK);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			GameObject arrow = getGunObjNotArmed();
			// Logs which gun object was picked as the arrow target.
			Debug.Log("gun is :" + arrow);
			window.setArrow(arrow, TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_GUN_CHANGE_SELECT);
		}
		//　---------------------------------
		//　決定(戻るボタンへ誘導)
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_GUN_CHANGE_OK_BACK) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_GUN_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("Header/BackBtn"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_GUN_CHANGE_OK_BACK);
		}
		//　---------------------------------
		//　銃装備完了
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_GUN_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COSTUME_CHANGE_BUTTON);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_GUN_COMPLETE_01, TEXT_TEAM_GUN_COMPLETE_02, TEXT_TEAM_GUN_COMPLETE_03, TEXT_TEAM_GUN_COMPLETE_04, TEXT_TEAM_GUN_COMPLETE_05, TEXT_TEAM_GUN_COMPLETE_06, TEXT_TEAM_GUN_COMPLETE_07, TEXT_TEAM_GUN_COMPLETE_08 };
			window.setText(text);
		}
		//　---------------------------------
		//　衣装装備変更ボタン
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COSTUME_CHANGE_BUTTON) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COSTUME_CHANGE_FLICK);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnCos"), TutorialWindowCtrl.ARROW_FROM.TOP, 1f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_COSTUME_CHANGE_BUTTON_01, TEXT_TEAM_COSTUME_CHANGE_BUTTON_02 };
			window.setText(text);
		}
		//　---------------------------------
		//　衣装フリック操作説明
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COSTUME_CHANGE_FLICK) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COSTUME_CHANGE_OK_BACK);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_TOP_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("Target"), TutorialWindowCtrl.ARROW_FROM.LEFT, -1f, false, true);
			// Second arrow on the same Target, from the right, mirroring the left one above with
			// the same -1 argument.
			window.setArrow(GameObject.Find("Target"), TutorialWindowCtrl.ARROW_FROM.RIGHT, -1f, false, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_COSTUME_CHANGE_FLICK);
		}
		//　---------------------------------
		//　決定(戻るボタンへの誘導)
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COSTUME_CHANGE_OK_BACK) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COSTUME_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("Header/BackBtn"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_COSTUME_CHANGE_OK_BACK);
		}
		//　---------------------------------
		//　衣装装備完了
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COSTUME_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COSTUME_BACK_TO_TOP);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_COSTUME_COMPLETE_01, TEXT_TEAM_COSTUME_COMPLETE_02, TEXT_TEAM_COSTUME_COMPLETE_03, TEXT_TEAM_COSTUME_COMPLETE_04, TEXT_TEAM_COSTUME_COMPLETE_05, TEXT_TEAM_COSTUME_COMPLETE_06, TEXT_TEAM_COSTUME_COMPLETE_07 };
			window.setText(text);
		}
		//　---------------------------------
		//　チーム編成の戻るボタンへ
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COSTUME_BACK_TO_TOP) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COMPLETE_ALERT);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("Header/BackBtn"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
		}
		//　---------------------------------
		//　戻ること告知
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COMPLETE_ALERT) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COMPLETE_MOVE_HOME);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_COMPLETE_ALERT_01, TEXT_TEAM_COMPLETE_ALERT_02, TEXT_TEAM_COMPLETE_ALERT_03 };
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　ホームに戻る説明(はじめのビュー)
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COMPLETE_MOVE_HOME) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_COMPLETE_MOVE_HOME_CONFIRM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("Header/BackBtn"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_COMPLETE_MOVE_HOME_01, TEXT_TEAM_COMPLETE_MOVE_HOME_02 };
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　ホームに戻る説明(アラートウィンドウ)
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_COMPLETE_MOVE_HOME_CONFIRM) {
			//　ウィンドウを開く   	
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_EDIT_FLOW_START);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("YesButton"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//***************************************************
		//*        チーム編成、仲間追加、位置変更、離脱、リーダー設定チュートリアル
		//***************************************************
		
		//　---------------------------------
		//　チーム編成、仲間追加、位置変更、離脱、リーダー設定説明開始
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_EDIT_FLOW_START) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_ADD_FLOW_START);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BtnMenuTeam"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_EDIT_FLOW_START_01, TEXT_TEAM_EDIT_FLOW_START_02 };
			// Two pages with an arrow at BtnMenuTeam. The following key is
			// TUTORIAL_TEAM_ADD_FLOW_START.
			window.setText(text);
		}
		//　---------------------------------
		//　仲間入れ替え説明
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_ADD_MEMBER_DESCRIPTION) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_ADD_MEMBER_TRY);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			// Offset from the middle menu position: (0, 0, 0) becomes (1.6, -2, 0).
			fukidashi_pos.x += 1.6f;
			fukidashi_pos.y -= 2f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_ADD_MEMBER_DESCRIPTION_01, TEXT_TEAM_ADD_MEMBER_DESCRIPTION_02 };
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　仲間追加
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_ADD_MEMBER_TRY) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_ADD_MEMBER_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_BOTTOM_MENU;
			// Shifted right: (0, -3, 0) becomes (1.6, -3, 0).
			fukidashi_pos.x += 1.6f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　移動する対象を取得
			GameObject tObj = getNonTeamCharacterFrame();
			// World position of the first frame whose character is not yet a team member. It is
			// the start point of the moving arrow.
			Vector3 start = tObj.transform.position;
			// Logs the chosen frame and its position.
			Debug.Log("nonTeamChara:" + tObj.name + " position: " + start);
			//　移動先のオブジェクトを取得
			Vector3 end = GameObject.Find("hexagon2").transform.position;
			//　移動演出設定独自メソッド呼び出し
			//　(動く間隔・次移動までの間隔・開始地点・移動目標地点・移動方法)
			window.setMovingArrow(2f, 0.5f, start, end, iTween.EaseType.easeInOutCubic);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_ADD_MEMBER_TRY_01, TEXT_TEAM_ADD_MEMBER_TRY_02, "やってみよう！" };
			// The third page is a literal with the same text as TEXT_TEAM_ADD_MEMBER_TRY_03.
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　仲間追加完了
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_ADD_MEMBER_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_CHANGE_POSITION_DESCRIPTION_SLOT);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_ADD_MEMBER_COMPLETE_01, TEXT_TEAM_ADD_MEMBER_COMPLETE_02 };
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//***************************************************
		//*        チーム編成、スロットに対する説明
		//***************************************************
		
		//　---------------------------------
		//　スロット説明
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_CHANGE_POSITION_DESCRIPTION_SLOT) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_CHANGE_POSITION_TRY);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = new Vector3(4, 3f);
			// Vector3(4, 3f) leaves z at 0, so the bubble sits at the absolute point (4, 3, 0)
			// rather than at an offset.
			window.setWindow(fukidashi_pos, Vector3.one);
			
			//　スロットそれぞれに矢印を表示する。
			int slotCound = GameObject.Find("PositionList").transform.childCount;
			// One arrow per child of PositionList. With 8 children, the keys hexagon0 to hexagon7
			// are looked up; the child count, not the children's names, decides how many keys are
			// built.
			for (int i = 0; i < slotCound; i++) {
				string key = "hexagon" + i;
				//　欠けの座標を設定
				//　(対象GameObject・欠け座標・遷移先)
				window.setArrow(GameObject.Find(key), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1f, false, true);
			}
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_CHANGE_POSITION_DESCRIPTION_SLOT_01, TEXT_TEAM_CHANGE_POSITION_DESCRIPTION_SLOT_02 };
			// Two slot pages, shown with all the slot arrows added above.
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　配置変更を試してもらう
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_CHANGE_POSITION_TRY) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_CHANGE_POSITION_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			// Offset used by several team steps: (0, 0, 0) becomes (3.2, -2, 0).
			fukidashi_pos.x += 3.2f;
			fukidashi_pos.y -= 2f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　スロットを探索し、移動元と移動先の座標を取得
			GameObject positionList = GameObject.Find("TeamObject");
			// The children of TeamObject are slots. The loop below tells supporter frames (fewer
			// than 3 children) from member slots by child count alone.
			int charaCount = positionList.transform.childCount;
			// Both points start at Vector3.zero. If no matching slot is found, zero is what
			// setMovingArrow receives.
			Vector3 start = new Vector3();
			Vector3 sMenber = new Vector3();
			// Separate flags let one pass find both points: the first member slot with an inactive
			// leader child and the first supporter frame with an inactive supporter child.
			// Example: slots A (leader active), B (leader inactive) and C (2 children, supporter
			// inactive) give start = B and sMenber = C.
			bool isFind = false;
			bool isFindSupport = false;
			for (int i = 0; i < charaCount; i++) {
				Transform slot = positionList.transform.GetChild(i);
				int slotStateCount = slot.childCount;
				//　サポーター用枠の場合
				if (slotStateCount < 3) {
					//　サポータースロットだけ取りたい
					if (!isFindSupport) {
						for (int j = 0; j < slot.childCount; j++) {
							//　未使用中のsupporterのObjectが取れれば移動先取得
							if (slot.GetChild(j).name == "supporter" && !slot.GetChild(j).gameObject.activeSelf) {
								// Setting the flag does not stop the inner loop, but every j in
								// this slot yields the same slot.position, so the result does not
								// change.
								sMenber = slot.position;
								isFindSupport = true;
							}
						}
					}
					continue;
				} else {
					//　スロット以下の子Objectを全取得
					//　リーダーでないオブジェクトだけ移動対象とする
					if (!isFind) {
						for (int j = 0; j < slot.childCount; j++) {
							// Same test as getNonLeaderSlot: a slot whose leader child is hidden
							// holds a member who is not the leader.
							if (slot.GetChild(j).name == "leader" && !slot.GetChild(j).gameObject.activeSelf) {
								Debug.Log("i: " + i + " j: " + j);
								start = slot.position;
								isFind = true;
							}
						}
					}
				}
			}
			//　移動演出設定独自メソッド呼び出し
			//　(動く間隔・次移動までの間隔・開始地点・移動目標地点・移動方法)
			window.setMovingArrow(2f, 0.5f, start, sMenber, iTween.EaseType.easeInOutCubic);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_CHANGE_POSITION_TRY_01, TEXT_TEAM_CHANGE_POSITION_TRY_02, "やってみよう！" };
			// The third page is a literal equal to TEXT_TEAM_CHANGE_POSITION_TRY_03.
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//***************************************************
		//*        チーム編成、リーダー、離脱に対する説明
		//***************************************************
		
		//　---------------------------------
		//　配置変更成功したら、リーダー設定の説明
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_CHANGE_POSITION_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_LEADER_SELECT_GIRL);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			// (0, 0, 0) shifted to (3.2, -2, 0). The leader-icon and remove-icon steps reuse the
			// same offset.
			fukidashi_pos.x += 3.2f;
			fukidashi_pos.y -= 2f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_CHANGE_POSITION_COMPLETE_01, TEXT_TEAM_CHANGE_POSITION_COMPLETE_02, TEXT_TEAM_CHANGE_POSITION_COMPLETE_03, TEXT_TEAM_CHANGE_POSITION_COMPLETE_04, TEXT_TEAM_CHANGE_POSITION_COMPLETE_05, TEXT_TEAM_CHANGE_POSITION_COMPLETE_06, TEXT_TEAM_CHANGE_POSITION_COMPLETE_07, TEXT_TEAM_CHANGE_POSITION_COMPLETE_08 };
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　リーダーにしたい魔砲少女を選択
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_LEADER_SELECT_GIRL) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_LEADER_ICON);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_BOTTOM_MENU;
			// (0, -3, 0) shifted to (3.2, -3, 0).
			fukidashi_pos.x += 3.2f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　リーダーになっていない魔砲少女のスロットを取得
			GameObject target = getNonLeaderSlot();
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(target, TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1.5f, true, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_LEADER_SELECT_GIRL);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　リーダーにしたい魔砲少女のアイコンをタップ
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_LEADER_ICON) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_LEADER_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			fukidashi_pos.x += 3.2f;
			fukidashi_pos.y -= 2f;
			// Bubble at (3.2, -2, 0), with an arrow from below at LeaderBtn.
			window.setWindow(fukidashi_pos, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("LeaderBtn"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1.5f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_LEADER_ICON);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　チームリーダー設定完了
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_LEADER_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_REMOVE_MEMBER_SELECT_GIRL);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_LEADER_COMPLETE_01, TEXT_TEAM_LEADER_COMPLETE_02, TEXT_TEAM_LEADER_COMPLETE_03 };
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　離脱してほしい魔砲少女を選択
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_REMOVE_MEMBER_SELECT_GIRL) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_REMOVE_MEMBER_ICON);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			// (0, 0, 0) shifted to (3.2, 0, 0), with no vertical change.
			fukidashi_pos.x += 3.2f;
			window.setWindow(fukidashi_pos, Vector3.one);
			//　リーダーになっていない魔砲少女のスロットを取得
			GameObject target = getNonLeaderSlot();
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(target, TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1.5f, true, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_REMOVE_MEMBER_SELECT_GIRL);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　離脱させたい魔砲少女のアイコンをタップ
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_REMOVE_MEMBER_ICON) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_REMOVE_MEMBER_ICON_CONFIRM);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			Vector3 fukidashi_pos = FUKIDASHI_POS_MIDDLE_MENU;
			fukidashi_pos.x += 3.2f;
			fukidashi_pos.y -= 2f;
			// Bubble at (3.2, -2, 0), with an arrow from the right at RemoveBtn.
			window.setWindow(fukidashi_pos, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("RemoveBtn"), TutorialWindowCtrl.ARROW_FROM.RIGHT, 1.5f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_REMOVE_MEMBER_ICON);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　離脱させたい魔砲少女のアイコンをタップ(確認ビュー)
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_REMOVE_MEMBER_ICON_CONFIRM) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_REMOVE_MEMBER_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_BOTTOM_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("YesButton"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　離脱させたい魔砲少女のアイコンをタップ(離脱完了)
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_REMOVE_MEMBER_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_EDIT_COMPLETE_MOVE_HOME);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TEXT_TEAM_REMOVE_MEMBER_COMPLETE_01, TEXT_TEAM_REMOVE_MEMBER_COMPLETE_02, TEXT_TEAM_REMOVE_MEMBER_COMPLETE_03 };
			// Three pages at the middle menu position. The following key is
			// TUTORIAL_TEAM_EDIT_COMPLETE_MOVE_HOME.
			window.setText(text);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　チーム編成終了、ホーム画面誘導
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_EDIT_COMPLETE_MOVE_HOME) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_TEAM_EDIT_COMPLETE_MOVE_HOME_CANCEL);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("BackBtn"), TutorialWindowCtrl.ARROW_FROM.BOTTOM, 1.5f, true, true);
			//　ウィンドウにテキストをセット
			window.setText(TEXT_TEAM_EDIT_COMPLETE_MOVE_HOME);
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　チーム編成終了、ホーム画面誘導(キャンセル)
		//　---------------------------------
		else if (pScene == TUTORIAL_TEAM_EDIT_COMPLETE_MOVE_HOME_CANCEL) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, TUTORIAL_COMPLETE);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　欠けの座標を設定
			//　(対象GameObject・欠け座標・遷移先)
			window.setArrow(GameObject.Find("NoButton"), TutorialWindowCtrl.ARROW_FROM.TOP, 1.5f, true, true);
			//　フキダシの矢印を表示
			window.setOnlyArrow();
			//　アラートで表示してくださいねフラグ
			window.setVisibleForAlertView();
		}
		//　---------------------------------
		//　チュートリアル完了
		//　---------------------------------
		else if (pScene == TUTORIAL_COMPLETE) {
			//　ウィンドウを開く
			TutorialWindowCtrl window = openTutorialWindow();
			//　吹き出し文言、表示座標、射撃ボタンの説明ウィンドウに表示する内容をセット
			window.init(this.gameObject, string.Empty);
			//　フキダシウィンドウ設定(メッセージ・欠け部位の座標・画像スケール)
			window.setWindow(FUKIDASHI_POS_MIDDLE_MENU, Vector3.one);
			//　ウィンドウにテキストをセット
			var text = new[] { TUTORIAL_COMPLETE_01, TUTORIAL_COMPLETE_02, TUTORIAL_COMPLETE_03 };
			// The final bubble was given string.Empty as its following key, which ends the chain
			// of keys.
			window.setText(text);
		}
	}
	
	/// <summary>
	/// メニューエリアの有効状態を切り替える
	/// </summary>
	/// <param name='flg'>
	/// 有効にするかどうか
	/// </param>
	private void enableMenuArea (bool flg) {
		// Found by name again on every call rather than cached in _MenuArea beforehand. Only
		// direct children are visited.
		_MenuArea = GameObject.Find("MenuArea");
		int msize = _MenuArea.transform.childCount;
		for (int of = 0; of < msize; of++) {
			// A child without a collider is skipped. Toggling a collider turns hit detection on
			// that item on or off without hiding it.
			if (_MenuArea.transform.GetChild(of).collider != null) {
				_MenuArea.transform.GetChild(of).collider.enabled = flg;
			}
		}
	}
	
	/// <summary>
	/// チェックポイントを更新する
	/// </summary>
	/// <param name='pString'>
	/// P string.
	/// </param>
	public void updateCheckPoint (string pString) {
		// Order: log, analytics event, tutorial API log unless the step is TUTORIAL_COMPLETE, then
		// the PlayerPrefs write.
		Debug.Log("updatedCheckPoint:" + pString);
		// Analytics event with category Tutorial, action Cleared, the step as label and value 1.
		AnalyticsWrapper.analyticsTrackEvent("Tutorial", "Cleared", pString, 1);
		if(!pString.Equals(TutorialManager.TUTORIAL_COMPLETE)){
			// Passes a null callback, so nothing here waits for a reply before the local save
			// below.
			SingletonMonoBehaviour<BGApi_tutorial>.Instance.setTutorialLog(pString, null);
		}
		// The same key that setTutorialStep writes and getTutorialStep reads back.
		PlayerPrefs.SetString(TutorialManager.TUTORIAL_STEP, pString);
	}
	
	/// <summary>
	/// スキルボタンのアイテムが満タンになっているものを取得 
	/// </summary>
	/// <returns>
	/// 満タンのボタン、なければnullを返す
	/// </returns>
	private GameObject getSkilLReadyBtnSlot () {
		// Only direct children of BtnSlotGroup are scanned, in hierarchy order.
		Transform slotGroup = GameObject.Find("BtnSlotGroup").transform;
		int childCount = slotGroup.childCount;
		for(int i = 0; i < childCount; i++){
			Transform slot = slotGroup.GetChild(i);
			// Children without BtnSlotCtrl are skipped. A gauge of 100 or more counts as full.
			// Example: skillValue 40, 100, 120 in that order returns the second slot.
			if (slot.GetComponent<BtnSlotCtrl>() != null && slot.GetComponent<BtnSlotCtrl>().skillValue >= 100f) {
				return slot.gameObject;
			}
		}
		// null tells the TUTORIAL_BATTLE_SKILL branch to schedule a retry.
		return null;
	}
	
	/// <summary>
	/// 助っ人を取得 
	/// </summary>
	/// <returns>
	/// 助っ人を取得できればそれを返す
	/// </returns>
	private GameObject getHelper () {
		PlusOnePlayerMenuCtrl plusOnePlayerMenuCtrl = GameObject.Find("PlusOnePlayerMenu").GetComponent<PlusOnePlayerMenuCtrl>();
		// Returns the first entry of mBtnPlusOne, whichever helper it holds.
		return plusOnePlayerMenuCtrl.mBtnPlusOne[0];
	}
	
	/// <summary>
	/// 素材にできる銃アイコンを取得 
	/// </summary>
	/// <returns>
	/// 装備中でもベースでもない銃アイコンを返す
	/// </returns>
	private GameObject getBtnGunIconMaterial () {
		// The icon list comes from the material selection menu's GunListBase, found by object
		// name.
		GunListBase gunList = GameObject.Find("GunsUnionMaterialSelectionMenu").GetComponent<GunsUnionMaterialSelectionMenuCtrl>().mGunListBase;
		for (int i = 0; i < gunList.mBtnGunIconList.Count; i ++) {
			// First icon that is neither equipped (isArmed) nor the current base (checkIsBase).
			// Example: [equipped, base, free, free] returns the third icon.
			if (!gunList.mBtnGunIconList[i].GetComponent<BtnGunIcon>().isArmed && !gunList.mBtnGunIconList[i].GetComponent<BtnGunIcon>().checkIsBase()) {
				GameObject target = gunList.mBtnGunIconList[i];
				return target;
			}
		}
		// null when every icon is equipped or is the base, which includes an empty list.
		return null;
	}
	
	/// <summary>
	/// 装備していない銃を取得 
	/// </summary>
	/// <returns>
	/// 装備していない銃を取得できればそれを返す
	/// </returns>
	private GameObject getGunObjNotArmed () {
		GameObject[] gunObjs = GameObject.Find("GunWeaponList").GetComponent<WeaponGunList>().gunObjs;
		for (int i = 0; i < gunObjs.Length; i ++) {
			// The first gun in array order with an inactive weaponIcon child is returned.
			if (!gunObjs[i].transform.Find("weaponIcon").gameObject.activeSelf) {
				//　装備してない銃は 装備中のマークが表示されていないGameObjectになる
				return gunObjs[i];
			}
		}
		// null when every gun shows the equipped mark.
		return null;
	}
	
	/// <summary>
	/// チーム編成画面でチームに入っていないキャラクターの枠を取得
	/// </summary>
	/// <returns>
	/// チームに入っていないキャラクターの枠を返す
	/// </returns>
	private GameObject getNonTeamCharacterFrame () {
		TeamEditCtrl teamEditCtrl = GameObject.Find("TeamEditTop").GetComponent<TeamEditCtrl>();
		GameObject[] frames = teamEditCtrl.getTeamEditCharaFrameObjects();
		// Frames without TeamEditCharaFrameCtrl are skipped. The first frame whose isMemberChara
		// is false is returned.
		foreach (GameObject obj in frames) {
			if (obj.GetComponent<TeamEditCharaFrameCtrl>() != null) {
				TeamEditCharaFrameCtrl teamEditCharaFrameCtrl = obj.GetComponent<TeamEditCharaFrameCtrl>();
				if (!teamEditCharaFrameCtrl.isMemberChara) {
					return obj;
				}
			}
		}
		// null when every frame holds a team member.
		return null;
	}
	
	/// <summary>
	/// リーダーでない魔砲少女が配置されている最初のスロットを返す
	/// </summary>
	/// <returns>
	/// 条件に合致するオブジェクトを返す
	/// </returns>
	private GameObject getNonLeaderSlot () {
		GameObject positionList = GameObject.Find("TeamObject");
		int charaCount = positionList.transform.childCount;
		for (int i = 0; i < charaCount; i ++) {
			Transform slot = positionList.transform.GetChild(i);
			// Fewer than 3 children marks a supporter frame here, the same test as the
			// TUTORIAL_TEAM_CHANGE_POSITION_TRY branch, so such a frame is never returned.
			if (slot.childCount < 3) {
				continue;
			}
			for (int j = 0; j < slot.childCount; j ++){
				//　リーダーマークが非表示のスロットだけを返す
				if (slot.GetChild(j).name == "leader" && !slot.GetChild(j).gameObject.activeSelf) {
					Debug.Log("i: " + i + " j: " + j);
					// Returns the slot, not its leader child, so the arrow targets the whole slot.
					return slot.gameObject;
				}
			}
		}
		// null when every member slot shows an active leader mark, or when no slot has 3 or more
		// children.
		return null;
	}
	
	/// <summary>
	/// アイテムをプレイヤーが持っているかチェックする
	/// 一つも持っていなければ、アイテムを1つ付与する
	/// </summary>
	private IEnumerator checkItems () {
		// The loading indicator covers the whole check, items then guns. stopSmallLoading runs
		// only after both waits end.
		mGameCtrl.startSmallLoading();
		var dataCtrl = new DataCtrl();
		// Only a player with no items at all gets the grant: a one-entry list holding a TItems
		// with mItemsId 1 and volume 1.
		if (!dataCtrl.mItemDataCtrl.checkHasItemsAtLeastOne()) {
			List<TItems> tItemsList = new List<TItems>();
			TItems item = new TItems();
			item.mItemsId = 1;
			item.volume = 1;
			tItemsList.Add(item);
			
			//　情報更新
			isItemCheckDone = false;
			// The flag is reset just above, so a true left by an earlier run cannot end this wait
			// early. The callback sets it back to true.
			SingletonMonoBehaviour<BGApi_item>.Instance.updateItem(tItemsList, callbackCheckItemsForTutorial);
			// Polls once per frame. The loop ends only when callbackCheckItemsForTutorial runs.
			while (!isItemCheckDone) {
				yield return null;
			}
		}
		// The gun check starts after the item wait finishes, so the two requests never wait on
		// isItemCheckDone at the same time.
		yield return StartCoroutine(checkGuns());
		mGameCtrl.stopSmallLoading();
	}
	/// <summary>
	/// Shared completion callback for both the item update and the gun grant. It ignores the reply
	/// dictionary and only raises the flag.
	/// </summary>
	private void callbackCheckItemsForTutorial (IDictionary iDict) {
		Debug.Log("callbackCheckItemsForTutorial");
		isItemCheckDone = true;
	}
	
	/// <summary>
	/// プレイヤーが銃を持っているかチェックする
	/// 使用可能な銃を持っていなければ基礎銃を付与する
	/// </summary>
	private IEnumerator checkGuns () {
		// A fresh DataCtrl, created separately from the one in checkItems.
		var dataCtrl = new DataCtrl();
		// 使用可能な銃があるかチェックする
		if (!dataCtrl.mGunDataCtrl.checkHasAvailableGunsAtLeastOne()) {
			//　基礎銃を作成し、リストに追加
			GunEntity gun = new GunEntity();
			// The gun to grant comes from getMGunBaseParams(1, 1).
			gun = dataCtrl.getMGunBaseParams(1, 1);
			
			List<GunEntity> gunList = new List<GunEntity>();
			gunList.Add(gun);
			
			// Same flag as checkItems; it is reset here because checkItems may have left it true.
			isItemCheckDone = false;
			// AddGunList reports back through the same callback, which raises the flag that the
			// loop below waits on.
			SingletonMonoBehaviour<BGApi_gun>.Instance.AddGunList(gunList, callbackCheckItemsForTutorial);
			while (!isItemCheckDone) {
				yield return null;
			}
		}
		
		// Waits one more frame, whether or not a gun was granted. checkItems waits for this
		// through yield return StartCoroutine.
		yield return null;
	}
}
