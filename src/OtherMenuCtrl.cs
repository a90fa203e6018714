/*
 * Runs the "others" menu of the home screen. Each button spawns a sub-view prefab under
 * _SubViewBox, hides the menu's own children and swaps the header logo. The field count records
 * how deep the user has gone, and actionBackBtn reads it to choose the way back. setMainCtrl must
 * run before the other actions, because it sets mMainCtrl and creates _header, which the back and
 * list actions use.
 */
using UnityEngine;
using System.Collections;

public class OtherMenuCtrl : MonoBehaviour {
    public GameObject[] _fadeInRight;
    public GameObject[] _fadeInLeft;
    public GameObject _SubViewBox;
    public GameObject _MemoryList;
    public GameObject _UserOption;
    public GameObject _characterList;
    public GameObject _GunList;
    public GameObject _CosList;
    public GameObject _HelpMenu;
    public GameObject _SerialCode;
    public GameObject _DeviceCode;
    public GameObject _SuportObj;
    public GameObject _HeaderObj;
    public GameObject _News;
    public GameObject _PolicyWindow;
    public GameObject _Credit;

    Sc03HomeViewCtrl mMainCtrl;
    public Sprite menuLogo;
    MenuHeaderScript _header;
    public Sprite userOptionLogo;
    public Sprite[] menuLogoSprite;
    /// <summary>
    /// Nesting depth of open views. Each list button and actionBtnPolicy add one, and only the
    /// depth-2 branch of actionBackBtn takes one away.
    /// </summary>
    public int count;

    float fadeInTime = 0.3f;
    /// <summary>
    /// Stagger between list items: item i starts after fadeInDelay * i seconds, so the third item
    /// (i = 2) waits 0.16 s.
    /// </summary>
    float fadeInDelay = 0.08f;

    GameObject viewObj;

    GameObject menuObj;

    void Start () {
	}
	
    public void setMainCtrl(GameObject pObj)
    {
        mMainCtrl = pObj.GetComponent<Sc03HomeViewCtrl>();
        GameObject pHObj = Instantiate(_HeaderObj) as GameObject;
        // The header becomes a sibling of this menu rather than a child, so hiddenMyArea, which
        // toggles only this object's children, never hides it.
        pHObj.transform.parent = transform.parent;
        _header = pHObj.GetComponent<MenuHeaderScript>();
        _header._callObj = gameObject;
        // menuLogoSprite needs at least eight entries, since the button actions use indices up to
        // 7.
        _header.setMenuSprite(menuLogoSprite[0]);
    }

    #region 共通モジュール
    public void ViewStory()
    {
        Destroy(mMainCtrl.gameObject);
    }

    public void actionBackBtn()
    {
        // Depth 0 goes back to the home menu. Depth 1 passes the back press to the registered
        // view, or reopens this menu if no view is registered. Depth 2 closes the latest child.
        if (count == 0)
        {
            mMainCtrl.menuUiFadeIn();
            mMainCtrl.actionBtnMenuHome(gameObject);
        }
        else if (count == 1)
        {
            if (viewObj != null)
            {
                // DontRequireReceiver means a view without an actionBackBtn method ignores the
                // call without logging an error.
                viewObj.SendMessage("actionBackBtn", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                mMainCtrl.actionBtnMenuOthers(gameObject);
            }
        }else if(count == 2)
        {
            // viewObj must already be set through setViewObj, because this branch uses it without
            // a null check.
            viewObj.SetActive(true);
            count--;
            Destroy(menuObj);
        }
    }

    public void characterBtnViewScenario()
    {
        actionBtnMemoryList();
    }

    public void setViewObj(GameObject obj)
    {
        viewObj = obj;
    }

    public void fadeInView()
    {
        for (int i = 0; i < _fadeInRight.Length; i++)
        {
            // MoveFrom starts the object at x = 13 and eases it back to where it stands, so right
            // items slide in from +13 and left items from -13, fading in from alpha 0.
            iTween.MoveFrom(_fadeInRight[i], iTween.Hash("x", 13f, "time", fadeInTime, "delay", fadeInDelay*i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeFrom(_fadeInRight[i], 0, 0.2f);

        }
        for (int j = 0; j < _fadeInLeft.Length; j++)
        {
            iTween.MoveFrom(_fadeInLeft[j], iTween.Hash("x", -13f, "time", fadeInTime, "delay", fadeInDelay*j, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeFrom(_fadeInLeft[j], 0, 0.2f);
        }
    }

    public void fadeOutView()
    {
        for (int i = 0; i < _fadeInRight.Length; i++)
        {
            // The reverse of fadeInView: items move out to x = ±13 and fade to 0 but stay alive.
            iTween.MoveTo(_fadeInRight[i], iTween.Hash("x", 13f, "time", fadeInTime, "delay", fadeInDelay * i, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeTo(_fadeInRight[i], 0, 0.2f);

        }
        for (int j = 0; j < _fadeInLeft.Length; j++)
        {
            iTween.MoveTo(_fadeInLeft[j], iTween.Hash("x", -13f, "time", fadeInTime, "delay", fadeInDelay * j, "easetype", iTween.EaseType.easeOutQuad));
            iTween.FadeTo(_fadeInLeft[j], 0, 0.2f);
        }
    }

    public void hiddenMyArea()
    {
        int childs = this.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            // Children are matched by name, so any child named like _SubViewBox stays active while
            // every other child is switched off.
            if (this.transform.GetChild(i).gameObject.name == _SubViewBox.name)
            {
                this.transform.GetChild(i).gameObject.SetActive(true);
            }else
            {
                this.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void activeMyArea()
    {
        int childs = this.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
    #endregion

    #region ボタンアクション
    public void actionBtnMemoryList()
    {
        count++;
        // When the static flag is set, the menu hides at once and the list spawns with no delay.
        // Otherwise both happen after 0.1 s inside the coroutine.
        if (Sc03HomeViewCtrl.MoveScenarioView)
        {
            hiddenMyArea();
            StartCoroutine(createMenuChild(0f, _MemoryList));
        }
        else
        {
           StartCoroutine(createMenuChild(0.1f, _MemoryList));
        }
        _header.setMenuSprite(menuLogoSprite[1]);
    }

    public void actionBtnUser()
    {
        count++;
        StartCoroutine(createMenuChild(0.1f, _UserOption));
        _header.setMenuSprite(menuLogoSprite[2]);
    }

    public void actionBtnCharacterList()
    {
        count++;
        StartCoroutine(createMenuChild(0.1f, _characterList));
        _header.setMenuSprite(menuLogoSprite[4]);
    }

    public void actionBtnCosList()
    {
        count++;
        StartCoroutine(createMenuChild(0.1f, _CosList));
    }

    public void actionBtnGunList()
    {
        count++;
        StartCoroutine(createMenuChild(0.1f, _GunList));
        _header.setMenuSprite(menuLogoSprite[6]);
    }

    public void actionBtnHelp()
    {
        count++;
        StartCoroutine(createMenuChild(0.1f, _HelpMenu));
        _header.setMenuSprite(menuLogoSprite[7]);
    }

    public void actionBtnSerial()
    {
        // These popups leave count unchanged. Plain SendMessage requires a receiver, so Unity logs
        // an error if the prefab lacks the method.
        GameObject aObj = Instantiate(_SerialCode) as GameObject;
        Debug.Log(_SerialCode.name);
        aObj.SendMessage("setSerialCode", gameObject);
        hiddenMyArea();
    }

    public void actionBtnDevice()
    {
        GameObject aObj = Instantiate(_DeviceCode) as GameObject;
        Debug.Log(_SerialCode.name);
        aObj.SendMessage("setDeviceChange", gameObject);
        hiddenMyArea();
    }

    public void actionBtnSupport()
    {
        GameObject aObj = Instantiate(_SuportObj) as GameObject;
        Debug.Log(_SerialCode.name);
        aObj.SendMessage("setSupportView", gameObject);
        hiddenMyArea();
    }

    public void actionBtnPolicy()
    {
        count++;
        hiddenMyArea();
        GameObject pObj = Instantiate(_PolicyWindow) as GameObject;
        pObj.transform.parent = _SubViewBox.transform;
    }

    public void CloseWindow()
    {
        mMainCtrl.actionBtnMenuOthers(gameObject);
    }

    #endregion

    public IEnumerator createMenuChild(float pTime, GameObject obj)
    {
        yield return new WaitForSeconds(pTime);
        hiddenMyArea();
        // Only the most recent child is kept in menuObj, and that is the one the depth-2 back
        // branch destroys.
        menuObj = Instantiate(obj) as GameObject;
        // Copying the prefab's name drops Unity's "(Clone)" suffix, so name comparisons against
        // the prefab still match.
        menuObj.name = obj.name;
        menuObj.transform.parent = _SubViewBox.transform;
        // The optional receiver lets a child pick up the shared header; children without a
        // headerObj method are skipped.
        menuObj.SendMessage("headerObj",_header.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Works like createMenuChild, except that it does not record menuObj and it sets the header
    /// logo after the delay.
    /// </summary>
    private IEnumerator createUserOption(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        hiddenMyArea();
        GameObject aObj = Instantiate(_UserOption) as GameObject;
        aObj.name = _UserOption.name;
        aObj.transform.parent = _SubViewBox.transform;
        _header.setMenuSprite(menuLogoSprite[2]);
    }

    private IEnumerator createMemoryList(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        hiddenMyArea();
        GameObject aObj = Instantiate(_MemoryList) as GameObject;
        aObj.name = _MemoryList.name;
        aObj.transform.parent = _SubViewBox.transform;
        _header.setMenuSprite(menuLogoSprite[1]);
    }

    public void actionBtnNews()
    {
        GameObject pObj = Instantiate(_News) as GameObject;
        // Translate uses local space, so the popup moves 5 units along negative z. Credit uses -6,
        // placing it one unit further along.
        pObj.transform.Translate(new Vector3(0f, 0f, -5f));
    }

    public void actionBtnCredit()
    {
        GameObject pObj = Instantiate(_Credit) as GameObject;
        pObj.name = _Credit.name;
        pObj.transform.Translate(new Vector3(0f, 0f, -6f));
    }

    public void actionBtnBack(GameObject pObject)
    {
        Debug.Log("MENU:"+pObject.name);
        // Clearing the sub-views, reactivating every child and replaying the fade restores the
        // menu to its entry state.
        delSubViews();
        activeMyArea();
        fadeInView();
    }

    public void delSubViews()
    {
        int childs = _SubViewBox.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay valid for the whole loop.
            Destroy(_SubViewBox.transform.GetChild(i).gameObject);
        }
    }
}
