/*
 * Runs a splash scene: it waits, fades in a notice window over a dark backdrop, lets a tap skip
 * ahead once the notice is readable, then loads the next scene. Start hides leftover battle
 * effects and starts loadToNext, which drives the timing and calls fadeIn through iTween. Update
 * and the coroutine share touchFlg. The next scene is the title if _MoveTitle is set, else battle
 * if _MoveBattle is set, else nothing loads.
 */
using UnityEngine;
using System.Collections;

public class Sc01SplashViewCtrl : SceneBase
{
	public bool _MoveBattle;
    public GameObject Window;
    public SpriteRenderer _mBackSprite;
    public float _MoveSecTimer = 3.0f;
	public bool _MoveTitle = true;
    public TextMesh messageText;
    private bool touchFlg;

	// Use this for initialization
	void Start ()
    {
        base.Start();
        mGameCtrl._MainCamera.GetComponent<Camera>().orthographicSize = 3.2f;
        //バトルエフェクトを削除
        GameObject[] effects = mGameCtrl.getEffectShower();
        for(int i = 0;i < effects.Length;++i)
        {
            effects[i].SetActive(false);
        }
        StartCoroutine(loadToNext());
	}

    public void Update()
    {
        // Taps count only after loadToNext sets touchFlg, about two seconds after the notice
        // appears.
        if (touchFlg && Input.GetMouseButtonDown(0))
        {
            if (_MoveTitle)
                mGameCtrl.loadScene(ConstTable.SCENE_TITLE);
            else if (_MoveBattle)
                mGameCtrl.loadScene(ConstTable.SCENE_BATTLE);
        }
    }

    public void fadeIn(float value)
    {
        _mBackSprite.color = new Color(0 ,0, 0, value);
        // One value drives both colours: text alpha is value minus 1, so at value 1.5 the backdrop
        // is at 1.5 and the text at 0.5, and the text shows only in the second half of the 0-to-2
        // fade.
        messageText.color = new Color(1,1, 1, value-1);
    }


    IEnumerator loadToNext()
    {
        yield return new WaitForSeconds(_MoveSecTimer);
        string message = "＊ご注意＊\r\n\r\nこのアプリは最後まで無料で遊ぶことができますが、\r\n一部有料でアイテムを買うこともできます。\r\n\r\n＊未成年（20歳未満）の方へ＊\r\n\r\n魔晶弾を買うときは、\r\n必ずお父さんやお母さんに許可（お許し）をもらうか、\r\n一緒に買うようにしてください。";
        messageText.text = message;
        Window.SetActive(true);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 2,
            "time", 2,
            "onupdate", "fadeIn"));

        yield return new WaitForSeconds(2);
        touchFlg = true;

        yield return new WaitForSeconds( 2.5f );
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 2,
            "to", 1.0f,
            "time", 1,
            "onupdate", "fadeIn"));
        
        yield return new WaitForSeconds(1);

        if (_MoveTitle)
            mGameCtrl.loadScene(ConstTable.SCENE_TITLE);
        else if (_MoveBattle)
            mGameCtrl.loadScene(ConstTable.SCENE_BATTLE);
    }

    private void CloseWindow()
    {
        if (_MoveTitle)
            mGameCtrl.loadScene(ConstTable.SCENE_TITLE);
        else if (_MoveBattle)
            mGameCtrl.loadScene(ConstTable.SCENE_BATTLE);
    }

	public void moveTitle()
	{
		mGameCtrl.loadScene (ConstTable.SCENE_TITLE);
	}
	

	
}
