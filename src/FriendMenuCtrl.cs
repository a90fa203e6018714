/*
 * Runs the friend top menu: its panels slide in on start, and each menu button waits 0.41 s, hides
 * every child except _SubViewBox, then instantiates a sub-view prefab inside _SubViewBox and
 * passes it this object. The back button destroys everything inside _SubViewBox, reactivates all
 * children and replays the slide-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendMenuCtrl : MonoBehaviour
{
    public GameObject[] _fadeInRight;
    public GameObject[] _fadeInLeft;
    public GameObject _SubViewBox;

    public GameObject _FriendList;
    public GameObject _FriendInvitation;
    public GameObject _FriendNotice;

    /// <summary>
    /// Set by setMainCtrl from the object passed in.
    /// </summary>
    private Sc03HomeViewCtrl mMainCtrl;

    void Start()
    {
        fadeInView();
    }

    public void setMainCtrl(GameObject pObj)
    {
        mMainCtrl = pObj.GetComponent<Sc03HomeViewCtrl>();
    }

    //--------------------------------------------------------------
    //  画面系メソッド
    //--------------------------------------------------------------
    public void fadeInView()
    {
        // Right panels slide from x = 13 and left panels from x = -13, staggered 0.1 s per index,
        // fading in over 0.2 s.
        for (int i = 0; i < _fadeInRight.Length; i++)
        {
            iTween.MoveFrom(_fadeInRight[i], iTween.Hash("x", 13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeFrom(_fadeInRight[i], 0f, 0.2f);
        }
        for (int i = 0; i < _fadeInLeft.Length; i++)
        {
            iTween.MoveFrom(_fadeInLeft[i], iTween.Hash("x", -13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeFrom(_fadeInLeft[i], 0f, 0.2f);
        }
    }

    /// <summary>
    /// Reverse of fadeInView: slides panels out to x = ±13 and fades them to transparent.
    /// </summary>
    public void fadeOutView()
    {
        for (int i = 0; i < _fadeInRight.Length; i++)
        {
            iTween.MoveTo(_fadeInRight[i], iTween.Hash("x", 13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeTo(_fadeInRight[i], 0f, 0.2f);
        }
        for (int i = 0; i < _fadeInLeft.Length; i++)
        {
            iTween.MoveTo(_fadeInLeft[i], iTween.Hash("x", -13f, "time", .4f, "delay", .1f * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeTo(_fadeInLeft[i], 0f, 0.2f);
        }
    }

    //サブビューに移動するための前処理
    private void actionPreProcess()
    {
    }

    /// <summary>
    /// Matches children by name, so any child sharing _SubViewBox's name also stays active.
    /// </summary>
    public void hiddenMyArea()
    {
        for (int i = base.transform.childCount, lpCnt = 0; lpCnt < i; lpCnt++)
        {
            if (base.transform.GetChild(lpCnt).gameObject.name == this._SubViewBox.name)
            {
                base.transform.GetChild(lpCnt).gameObject.SetActive(true);
            }
            else
            {
                base.transform.GetChild(lpCnt).gameObject.SetActive(false);
            }
        }
    }

    public void activeMyArea()
    {
        // The child count is read once into i before the loop.
        for (int i = base.transform.childCount, lpCnt = 0; lpCnt < i; lpCnt++)
        {
            base.transform.GetChild(lpCnt).gameObject.SetActive(true);
        }
    }

    //--------------------------------------------------------------
    //  ボタン系メソッド
    //--------------------------------------------------------------
    public void actionBtnFriendList(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        actionPreProcess();
        StartCoroutine(createFriendList(0.41f, true));
    }

    /// <summary>
    /// After the delay, hides the menu and builds the list screen; the flag goes to selectList,
    /// true for friends and false for requests.
    /// </summary>
    private IEnumerator createFriendList(float pTime, bool pIsFriendList)
    {
        yield return new WaitForSeconds(pTime);

        hiddenMyArea();

        GameObject aObj = Instantiate(_FriendList) as GameObject;
        aObj.name = _FriendList.name;
        aObj.transform.parent = this._SubViewBox.transform;
        FriendListMenuCtrl friendListMenuCtrl = aObj.GetComponent<FriendListMenuCtrl>();
        friendListMenuCtrl.setMainCtrl(this.gameObject);
        friendListMenuCtrl.selectList(pIsFriendList);
    }

    public void actionBtnFriendInvitation(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        actionPreProcess();
        // This button also opens FriendListMenuCtrl, passing false so it loads the request list.
        StartCoroutine(createFriendList(0.41f, false));
    }

    private IEnumerator createFriendInvitation(float pTime)
    {
        yield return new WaitForSeconds(pTime);

        hiddenMyArea();

        GameObject aObj = Instantiate(_FriendInvitation) as GameObject;
        aObj.name = _FriendInvitation.name;
        aObj.transform.parent = this._SubViewBox.transform;
        aObj.GetComponent<FriendInvitationMenuCtrl>().setMainCtrl(gameObject);
    }

    public void actionBtnFriendNotice(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        actionPreProcess();
        // Uses the string-named StartCoroutine overload to pass the 0.41 s delay.
        StartCoroutine("createFriendNotice", 0.41f);
    }

    private IEnumerator createFriendNotice(float pTime)
    {
        yield return new WaitForSeconds(pTime);

        hiddenMyArea();

        GameObject aObj = Instantiate(_FriendNotice) as GameObject;
        aObj.name = _FriendNotice.name;
        aObj.transform.parent = this._SubViewBox.transform;
        aObj.GetComponent<FriendNoticeMenuCtrl>().setMainCtrl(gameObject);
    }

    public void actionBtnGift(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        actionPreProcess();
    }

    public void actionBtnBack(GameObject pObject)
    {
        Debug.Log("MENU:" + pObject.name);
        delSubViews();
        activeMyArea();
        fadeInView();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the child indices stay valid throughout the
    /// loop.
    /// </summary>
    public void delSubViews()
    {
        for (int i = _SubViewBox.transform.childCount, lpCnt = 0; lpCnt < i; lpCnt++)
        {
            Destroy(_SubViewBox.transform.GetChild(lpCnt).gameObject);
        }
    }

}
