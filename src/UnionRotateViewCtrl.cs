/*
 * Spins up to eight UnionRotateListCtrl items around a closed eight-slot loop that can be shifted
 * by an offset, and snaps them toward a slot after each press. setOffset must come before
 * setListData. setListData builds the path from the offset, places each item, sets up the area
 * boundaries and starts the pushedRelease loop. Buttons, arrow keys and flicks on HitObjectName
 * set a step that Update applies in AUTO_FIX mode to the view and every item. Each direction press
 * also moves currentTopList around 1..8, clearing isViewTouch until the counter lands on an
 * occupied slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnionRotateViewCtrl : ViewTouchCtrl
{
    public enum MoveMethod
    {
        EACH_MOVE,
        AUTO_FIX,
        DRAG
    }
   
    /// <summary>
    /// Filled only by setListData; until then Update moves nothing but the view's own percentPos.
    /// </summary>
    public List<UnionRotateListCtrl> _UnionRotateListCtrl = new List<UnionRotateListCtrl>();

    public float fixSpeed = 5f;
    public MoveMethod mMoveMethod = MoveMethod.AUTO_FIX;
    
    public GameObject _audioCtrl;

    public AudioCtrl audioCtrl;
    public ShootingCtrl shootingCtrl;
    public FeverManager feverManager;
    public CharacterEntity[] mCharacterEntity;

    public float ROTATE_ADJUST_VALUE = 20f;
    public float MOVE_SPEED = 1f;
    public float MOVE_TIME = 1f;
    public float MAX_MOVE_VALUE = 10f;
    private int slotCount = 8;
    private float moveTime = 0.5f;
    private float nextCommandTime = 0.2f;
    public float startNum;
    public bool isDisabledToMove = false;
    private float radius = 4f;

    public GameObject _powerUpFx;

    float[] clickSoundPositions;

    int areaNumberLast = 0;

    float fixValue = 0;

    bool isMovingRight;
    bool isMovingLeft;

    public Vector3[] path;
    int nowPosNum = 0;
    float[] percentPositions;
    float percentPos = 0f;
    float targetPos;
    public float rotateSpeed = 1f;
    private float axisValue;
    public bool isRotatingPushed;
    private float pushedReleaseTime = .2f;
    private bool isDragging;
    private int listMaxSize = 8;
    /// <summary>
    /// Slot counter kept in 1..8, unlike the 0-based counter in RotateViewCtrl.
    /// </summary>
    private int currentTopList = 1;
    /// <summary>
    /// Shift added to every path point by squareForm; it is read when setListData rebuilds the
    /// path.
    /// </summary>
    private float offcetX;
    private float offcetY;
    /// <summary>
    /// Only flicks whose lastHitObject is this object rotate the view.
    /// </summary>
    public GameObject HitObjectName;

    private int moveFlag = 0;

    public void buttonTouchBegan(GameObject pButtonObject)
    {
        if (pButtonObject.tag.Equals("Btn_Left"))
        {
            GetAxisLeft();
        }
        else if (pButtonObject.tag.Equals("Btn_Right"))
        {
            GetAxisRight();
        }
    }

    /// <summary>
    /// This takes effect only on the next setListData, since the path is built there.
    /// </summary>
    public void setOffset(float pOffcetX, float pOffcetY)
    {
        offcetX = pOffcetX;
        offcetY = pOffcetY;
    }

    /// <summary>
    /// pObjList may hold at most eight objects, each with a UnionRotateListCtrl, because
    /// percentPositions has listMaxSize entries; object i starts at i / 8, so index 3 starts at
    /// 0.375. Each call starts another pushedRelease loop.
    /// </summary>
    public void setListData(GameObject[] pObjList)
    {
        _UnionRotateListCtrl.Clear();
        SetFirstPosition();

        for (int i = 0; i < pObjList.Length; i++)
        {
            pObjList[i].GetComponent<UnionRotateListCtrl>().setPercentPos(percentPositions[i]);
            _UnionRotateListCtrl.Add(pObjList[i].GetComponent<UnionRotateListCtrl>());
        }
        setClickSoundPositions();

        StartCoroutine(pushedRelease());
    }

    void Awake()
    {
        
    }

    public override void Start()
    {
        base.Start();
    }

    public void setPercentPos(GameObject pObj, float pPercentPos)
    {
        pObj.transform.position = iTween.PointOnPath(path, pPercentPos);
        percentPos = pPercentPos;
    }

    void SetFirstPosition()
    {
        path = new Vector3[slotCount + 1];
        path = squareForm();
        path[path.Length - 1] = path[0];
        // Start fractions depend on listMaxSize, not on the item count, so three items fill
        // adjacent slots 0, 0.125 and 0.25 and leave the rest empty.
        percentPositions = new float[listMaxSize];
        for (int i = 0; i < percentPositions.Length; i++)
            percentPositions[i] = i / (float)percentPositions.Length;
    }
    void setClickSoundPositions()
    {
        clickSoundPositions = new float[listMaxSize];
        for (int i = 0; i < listMaxSize; i++)
        {
            clickSoundPositions[i] = (1f / listMaxSize) * i + (1f / (listMaxSize * 2));
        }
    }

    public int checkArea(float pPercent)
    {
        int result = 0;

        bool temp = true;

        // Before setListData there are no boundaries, so every position counts as area 0.
        if(clickSoundPositions == null || clickSoundPositions.Length < 1)
        {
            return result;
        }

        for (int i = 0; i < listMaxSize; i++)
        {
            if (i == 0)
            {
                if (pPercent <= clickSoundPositions[i] && pPercent > clickSoundPositions[listMaxSize - 1])
                {
                    return i;
                }
            }
            else
            {
                if (pPercent <= clickSoundPositions[i] && pPercent > clickSoundPositions[i-1])
                {
                   return i;
                }
            }
        }

        return result;
    }

    Vector3[] circlePosition()
    {
        float SQRT_2 = radius / Mathf.Sqrt(2f);
        // This overwrites the shared offcetY, so a path built after this call loses the vertical
        // offset.
        offcetY = 0f;
        Vector3[] cp = new Vector3[listMaxSize];
        cp[0] = new Vector3(0, radius + offcetY, 0);
        cp[1] = new Vector3(SQRT_2, SQRT_2 + offcetY, 0);
        cp[2] = new Vector3(radius, 0 + offcetY, 0);
        cp[3] = new Vector3(SQRT_2, -SQRT_2 + offcetY, 0);
        cp[4] = new Vector3(0, -radius + offcetY, 0);
        cp[5] = new Vector3(-SQRT_2, -SQRT_2 + offcetY, 0);
        cp[6] = new Vector3(-radius, 0 + offcetY, 0);
        cp[7] = new Vector3(-SQRT_2, SQRT_2 + offcetY, 0);
        return cp;
    }

    /// <summary>
    /// The same tilted ring as RotateViewCtrl, but flatter: with radius 4 and no offset, point 0 is
    /// (0, -0.5, -4) and point 4 is (0, 0.5, 4). offcetX and offcetY shift all eight points.
    /// </summary>
    Vector3[] squareForm()
    {
        Vector3[] cp = new Vector3[listMaxSize + 1];
        cp[0] = new Vector3(0+ offcetX, -radius / 8 + offcetY, -radius);
        cp[1] = new Vector3(radius / 2 + offcetX, -radius / 10 + offcetY, -radius / 2);
        cp[2] = new Vector3(3 + offcetX, 0 + offcetY, 0);
        cp[3] = new Vector3(radius / 2 + offcetX, radius / 10 + offcetY, radius / 2);
        cp[4] = new Vector3(0 + offcetX, radius / 8 + offcetY, radius);
        cp[5] = new Vector3(-radius / 2 + offcetX, radius / 10 + offcetY, radius / 2);
        cp[6] = new Vector3(-3 + offcetX, 0 + offcetY, 0);
        cp[7] = new Vector3(-radius / 2 + offcetX, -radius / 10 + offcetY, -radius / 2);
        return cp;
    }
    
    public override void Update()
    {
        base.Update();
        // Disabled views skip rotation, snapping and area checks.
        if (isDisabledToMove)
            return;

        switch (mMoveMethod)
        {
            case MoveMethod.EACH_MOVE:
                break;
            case MoveMethod.AUTO_FIX:
                autoFixMoving();

                int tmpAreaNumber = checkArea(percentPos);

                if (areaNumberLast != tmpAreaNumber)
                {
                    playClickSound();
                }
                areaNumberLast = tmpAreaNumber;

                break;
            case MoveMethod.DRAG:
                isDragging = false;

                tmpAreaNumber = checkArea(percentPos);

                if (areaNumberLast != tmpAreaNumber)
                {
                    playClickSound();
                }
                if (!isDragging)
                {
                }
                areaNumberLast = tmpAreaNumber;
                break;
        }

    }

    void autoFixMoving()
    {
        if (Input.GetKeyDown("right"))
        {
            GetAxisRight();
            Debug.Log("--------~~~~~~~~~");
        }
        else if (Input.GetKeyDown("left"))
        {
            GetAxisLeft();
        }
        // The old step still applies on the first frame after the push flag clears, before
        // NoRotatingCheck zeroes it.
        Rotating(axisValue);
        callRotating(axisValue);
        NoRotatingCheck();
        if (moveFlag == 0)
        {

        }
        else if (moveFlag == 1)
        {
            moveFlag = 0;
            StartCoroutine("checkTopListRight");
        }
        else
        {
            moveFlag = 0;
            StartCoroutine("checkTopListLeft");
        }


    }

    /// <summary>
    /// After 0.21 s this moves currentTopList up, wrapping 8 to 1. With five items, 5 becomes 6,
    /// which exceeds the count, so another left press follows. 6 and 7 repeat this, and 8 wraps to
    /// 1, which is occupied, so isViewTouch is restored. Calling GetAxisLeft count times writes the
    /// same values each time, so it acts as one press.
    /// </summary>
    public IEnumerator checkTopListLeft()
    {
        yield return new WaitForSeconds(0.21f);
        if (currentTopList >= 8)
        {
            currentTopList = 1;
        }
        else
        {
            currentTopList++;
        }
        Debug.Log("currentTopList : " + currentTopList);
        if (_UnionRotateListCtrl.Count < currentTopList)
        {
            int count = currentTopList - _UnionRotateListCtrl.Count;
            for (int i = 0; i < count; i++)
            {
                GetAxisLeft();
            }
        }
        else
        {
            isViewTouch = true;
        }

    }
    /// <summary>
    /// This mirrors checkTopListLeft: 1 wraps to 8, and with five items, 8, 7 and 6 each trigger
    /// another right press until 5 is reached.
    /// </summary>
    public IEnumerator checkTopListRight()
    {
        yield return new WaitForSeconds(0.21f);
        if (currentTopList <= 1)
        {
            currentTopList = 8;
        }
        else
        {
            currentTopList--;
        }
        Debug.Log("currentTopList : " + currentTopList);
        if (_UnionRotateListCtrl.Count < currentTopList)
        {
            int count = currentTopList - _UnionRotateListCtrl.Count;
            for (int i = 0; i < count; i++)
            {
                GetAxisRight();
            }
        }
        else
        {
            isViewTouch = true;
        }

    }

    /// <summary>
    /// Clears isViewTouch for the move; only checkTopListLeft/Right set it back.
    /// </summary>
    public void GetAxisRight()
    {
        isViewTouch = false;
        isRotatingPushed = true;
        axisValue = 1;
        moveFlag = 1;
    }

    public void GetAxisLeft()
    {
        isViewTouch = false;
        isRotatingPushed = true;
        axisValue = -1;
        moveFlag = 2;
    }

    void NoRotatingCheck()
    {
        if (!isRotatingPushed)
        {
            axisValue = 0f;
            autoFix();
            callAutoFix();
            return;
        }
    }

    void callAutoFix()
    {
        foreach (UnionRotateListCtrl list in _UnionRotateListCtrl)
        {
            list.autoFix();
        }
    }

    /// <summary>
    /// Uses the same snapping as UnionRotateListCtrl.autoFix, applied to the view's own percentPos,
    /// which feeds only checkArea.
    /// </summary>
    void autoFix()
    {
        if (percentPos == fixValue)
            return;

        float sizeValue = 100f / listMaxSize;
        float areaValue = Mathf.Round(percentPos * 100 / sizeValue);
        float remainValue = percentPos * 100 % sizeValue;
        if (remainValue == 0)
        {
            return;
        }
        else if (remainValue >= 6.5f)
        {
            fixValue = (areaValue * sizeValue) / 100;

            percentPos += Time.deltaTime * fixSpeed / 100f;
            if (percentPos >= fixValue)
            {
                percentPos = fixValue;
            }
        }
        else
        {
            fixValue = ((areaValue - 1) * sizeValue) / 100;
            percentPos -= Time.deltaTime * fixSpeed / 100f;
            if (percentPos <= fixValue)
            {
                percentPos = fixValue;
            }
        }
    }

    public void setRotateSpeed(float pSpeed)
    {
        rotateSpeed = pSpeed;
    }

    void Rotating(float h)
    {
        float tmp = rotateSpeed * h;
        percentPos += (tmp) / 100;

        if (percentPos >= 1f)
        {
            float tmpPercent = percentPos - 1f;
            percentPos = 0;
            percentPos += tmpPercent;
        }
        else if (percentPos <= 0f)
        {
            float tmpPercent = percentPos;
            percentPos = 1f;
            percentPos += tmpPercent;
        }

        GetPos();
    }

    void callRotating(float h)
    {
        foreach (UnionRotateListCtrl list in _UnionRotateListCtrl)
        {
            list.rotating(h);
        }
    }

    void GetPos()
    {
    }

    void playClickSound()
    {
    }

    /// <summary>
    /// Sets no moveFlag and leaves isViewTouch alone, so steps taken through flick() never move
    /// currentTopList.
    /// </summary>
    private void getTouchValue(float pValue)
    {
        axisValue = pValue;
        isRotatingPushed = true;
    }

    /// <summary>
    /// Clears isRotatingPushed pushedReleaseTime after a press is first seen; the loop never exits.
    /// </summary>
    IEnumerator pushedRelease()
    {
        while (true)
        {
            if (isRotatingPushed)
            {
                yield return new WaitForSeconds(pushedReleaseTime);
                isRotatingPushed = false;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Wraps a value into 0..1 without touching any state: 1.2 returns 0.2.
    /// </summary>
    float resetPercent(float pPercentPos)
    {
        if (pPercentPos >= 1f)
        {
            float tmpPercent = pPercentPos - 1f;
            pPercentPos = 0f;
            pPercentPos += tmpPercent;
        }
        else if (pPercentPos <= 0f)
        {
            float tmpPercent = pPercentPos;
            pPercentPos = 1f;
            pPercentPos += tmpPercent;
        }
        return pPercentPos;
    }

    #region Gesture

    public void drag(float pDistY)
    {
        switch (mMoveMethod)
        {
            case MoveMethod.EACH_MOVE:
                break;
            case MoveMethod.AUTO_FIX:
                break;
            case MoveMethod.DRAG:
                break;
        }
    }

    public void flick(float pDistY)
    {
        switch (mMoveMethod)
        {
            case MoveMethod.EACH_MOVE:
                break;
            case MoveMethod.AUTO_FIX:
                // The flick distance is used unscaled as the per-frame step.
                getTouchValue(pDistY);
                break;
            case MoveMethod.DRAG:
                break;
        }
    }

    public void touchUp()
    {
    }
    
     public override void FlickLeftGesture(Vector3 pPosition) {
        Debug.Log("FlickLeftGesture");
        // The log line runs for every flick, but rotation happens only when the hit object
        // matches.
        if (HitObjectName == lastHitObject)
        {
            GetAxisLeft();
        }
    }

    public override void FlickRightGesture(Vector3 pPosition) {
        Debug.Log("FlickRightGesture");
        if (HitObjectName == lastHitObject)
        {
            GetAxisRight();
        }
    }

    #endregion Gesture
}
