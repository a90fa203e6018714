/*
 * Spins a set of child objects around a closed loop of eight points in 3D and snaps them toward a
 * slot once input stops. Left/right buttons, arrow keys and flick gestures set axisValue and
 * isRotatingPushed. Each Update in AUTO_FIX mode adds that step to the view's own percentPos and
 * to every RotateListCtrl. Once the pushedRelease coroutine clears the push flag, the view and
 * every icon ease toward a slot edge. Awake builds the path and the per-icon start fractions, and
 * Start then gives each icon its fraction, so _Icon must be filled before Awake or rebuilt through
 * setRotate. Each direction press also starts a delayed coroutine that steps the currentTopList
 * counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotateViewCtrl : ViewTouchCtrl
{
    public enum MoveMethod
    {
        EACH_MOVE,
        AUTO_FIX,
        DRAG
    }
   
    /// <summary>
    /// Ring members in slot order; each needs a RotateListCtrl component, and entry i starts at
    /// fraction i divided by the icon count.
    /// </summary>
    public List<GameObject> _Icon = new List<GameObject>();
    /// <summary>
    /// Filled from _Icon in Start or setRotate; every entry receives the same rotating and autoFix
    /// calls as the view itself.
    /// </summary>
    public List<RotateListCtrl> _RotateListCtrl = new List<RotateListCtrl>();

    /// <summary>
    /// Snap speed in percent of the loop per second: autoFix moves percentPos by Time.deltaTime *
    /// fixSpeed / 100, so 5 gives 0.05 of the loop per second.
    /// </summary>
    public float fixSpeed = 5f;
    public MoveMethod mMoveMethod = MoveMethod.AUTO_FIX;

    public GameObject[] IconObject;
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
    /// <summary>
    /// The view's own fraction of the loop, 0..1; it feeds only checkArea, while each icon tracks
    /// its own fraction.
    /// </summary>
    float percentPos = 0f;
    float targetPos;
    public float rotateSpeed = 1f;
    /// <summary>
    /// Per-frame step: ±1 from buttons, keys and flick gestures, or the raw distance passed to
    /// flick().
    /// </summary>
    private float axisValue;
    public bool isRotatingPushed;
    /// <summary>
    /// How long a press keeps isRotatingPushed true before pushedRelease clears it.
    /// </summary>
    private float pushedReleaseTime = .2f;
    private bool isDragging;
    /// <summary>
    /// Number of path points and snap areas; squareForm, clickSoundPositions and the 12.5 percent
    /// slot width in autoFix all follow from it.
    /// </summary>
    private int listMaxSize = 8;
    private int currentTopList;
    /// <summary>
    /// Icon count, taken from _Icon in Awake or from the child count in setRotate; it sets the
    /// spacing of percentPositions.
    /// </summary>
    private int rotateObjectCount;
    /// <summary>
    /// 0 = idle, 1 = right press, 2 = left press; autoFixMoving reads it once, resets it and starts
    /// the matching checkTopList coroutine.
    /// </summary>
    private int moveFlag = 0;

    /// <summary>
    /// Tags other than the two button tags are ignored.
    /// </summary>
    public void buttonTouchBegan(GameObject pButtonObject)
    {
        if(pButtonObject.tag.Equals("Btn_Left"))
        {
            GetAxisLeft();
        }
        else if (pButtonObject.tag.Equals("Btn_Right"))
        {
            GetAxisRight();
        }
    }

    public void setListData()
    {
        
    }

    void Awake()
    {
        // Must be set before SetFirstPosition, which divides the loop by it; an empty _Icon here
        // yields no start fractions.
        rotateObjectCount = _Icon.Count;

        SetFirstPosition();
        setClickSoundPositions();
    }

    public override void Start()
    {
        base.Start();
        // This loop keeps running while the object lives, and it is what ends each press.
        StartCoroutine(pushedRelease());
        for (int i = 0; i < rotateObjectCount; i++)
        {
            Debug.Log(":"+i+":"+rotateObjectCount);
            // Icon i is placed at i / rotateObjectCount; for example, four icons go to 0, 0.25,
            // 0.5 and 0.75.
            _Icon[i].GetComponent<RotateListCtrl>().setPercentPos(percentPositions[i]);
            _RotateListCtrl.Add(_Icon[i].GetComponent<RotateListCtrl>());
        }
    }

    /// <summary>
    /// Rebuilds the icon list from this object's children. _RotateListCtrl is cleared first, so
    /// each call registers every controller once.
    /// </summary>
    public void setRotate()
    {
        _Icon.Clear();
        _RotateListCtrl.Clear();
        // Every child is used, so every child must carry a RotateListCtrl for the calls below.
        rotateObjectCount = transform.childCount;
        for(int i=0;i< rotateObjectCount; i++)
        {
            _Icon.Add(transform.GetChild(i).gameObject);
        }

        SetFirstPosition();
        setClickSoundPositions();
        // Each call starts another pushedRelease loop alongside the one started in Start.
        StartCoroutine(pushedRelease());
        for (int i = 0; i < rotateObjectCount; i++)
        {
            Debug.Log(":" + i + ":" + rotateObjectCount);
            _Icon[i].GetComponent<RotateListCtrl>().setPercentPos(percentPositions[i]);
            _RotateListCtrl.Add(_Icon[i].GetComponent<RotateListCtrl>());
        }
    }

    /// <summary>
    /// Moves pObj to the path point for pPercentPos and also takes that fraction as the view's own
    /// percentPos.
    /// </summary>
    public void setPercentPos(GameObject pObj, float pPercentPos)
    {
        pObj.transform.position = iTween.PointOnPath(path, pPercentPos);
        percentPos = pPercentPos;
    }
    
    void SetFirstPosition()
    {
        path = new Vector3[slotCount + 1];
        path = squareForm();
        // squareForm leaves its ninth entry empty; copying point 0 into it closes the loop, so
        // fraction 1 meets fraction 0.
        path[path.Length - 1] = path[0];
        percentPositions = new float[rotateObjectCount];
        for (int i = 0; i < percentPositions.Length; i++)
            percentPositions[i] = i / (float)rotateObjectCount;
    }
    void setClickSoundPositions()
    {
        // Boundaries sit halfway between slots: (1/8)*i + 1/16 gives 0.0625, 0.1875, and so on up
        // to 0.9375.
        clickSoundPositions = new float[listMaxSize];
        for (int i = 0; i < listMaxSize; i++)
        {
            clickSoundPositions[i] = (1f / listMaxSize) * i + (1f / (listMaxSize * 2));
        }
    }

    /// <summary>
    /// Returns the i for which boundary[i-1] &lt; pPercent &lt;= boundary[i]; for example, 0.2 lies
    /// between 0.1875 and 0.3125 and yields 2. Values at or below 0.0625 or above 0.9375 reach the
    /// final return, so area 0 covers the seam at 0/1.
    /// </summary>
    public int checkArea(float pPercent)
    {
        int result = 0;

        bool temp = true;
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

    /// <summary>
    /// Eight points on a flat circle of the given radius in the x-y plane, starting at the top and
    /// moving toward +x; the array has no closing entry.
    /// </summary>
    Vector3[] circlePosition()
    {
        float SQRT_2 = radius / Mathf.Sqrt(2f);
        float offcetY = 0f;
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
    /// Eight points of a tilted ring. With radius 4, point 0 is (0, -1, -4), point 4 is (0, 1, 4),
    /// and points 2 and 6 sit at x = ±3 with z 0. The ninth entry stays zero until SetFirstPosition
    /// fills it.
    /// </summary>
    Vector3[] squareForm()
    {
        float offcetY = 0f;
        Vector3[] cp = new Vector3[listMaxSize + 1];

        cp[0] = new Vector3(0, -radius/4 + offcetY, -radius);
        cp[1] = new Vector3(radius/2, -radius / 6 + offcetY, -radius/2);
        cp[2] = new Vector3(3, 0 + offcetY, 0);
        cp[3] = new Vector3(radius/2, radius / 6 + offcetY, radius/2);
        cp[4] = new Vector3(0, radius / 4 + offcetY, radius);
        cp[5] = new Vector3(-radius / 2, radius / 6 + offcetY, radius / 2);
        cp[6] = new Vector3(-3, 0 + offcetY, 0);
        cp[7] = new Vector3(-radius / 2, -radius / 6 + offcetY, -radius / 2);

        return cp;
    }

	public override void Update ()
	{
        base.Update();
        // While disabled, nothing rotates or snaps and no area check runs.
        if (isDisabledToMove)
            return;

        switch (mMoveMethod)
        {
            case MoveMethod.EACH_MOVE:
                break;
            case MoveMethod.AUTO_FIX:
                autoFixMoving();
                
                // Area changes are tracked on the view's own percentPos, and playClickSound runs
                // once per change.
                int tmpAreaNumber = checkArea(percentPos);

                if (areaNumberLast != tmpAreaNumber)
                {
                    playClickSound();
                }
                areaNumberLast = tmpAreaNumber;

                break;
            case MoveMethod.DRAG:
                // In DRAG mode only area changes are tracked; Rotating is never called, so no
                // input moves anything in this mode.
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
        // Arrow keys act like the on-screen buttons.
        if (Input.GetKeyDown("right"))
        {
            GetAxisRight();
            Debug.Log("--------~~~~~~~~~");
        }
        else if (Input.GetKeyDown("left"))
        {
            GetAxisLeft();
        }

        // The step is applied before NoRotatingCheck, so on the first frame after the push flag
        // clears, the old axisValue still moves everything once before it is zeroed.
        Rotating(axisValue);
        callRotating(axisValue);
        NoRotatingCheck();
        // The flag is cleared here, so each GetAxis call produces exactly one counter step.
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
    /// After 0.21 s this moves currentTopList up by one, wrapping from rotateObjectCount - 1 to 0;
    /// for example, with four icons, 3 becomes 0.
    /// </summary>
    public IEnumerator checkTopListLeft()
    {
        yield return new WaitForSeconds(0.21f);
        if (currentTopList >= rotateObjectCount - 1)
        {
            currentTopList = 0;
        }
        else
        {
            currentTopList++;
        }
        Debug.Log("currentTopList : " + currentTopList);
        if (rotateObjectCount < currentTopList)
        {
            int count = currentTopList - rotateObjectCount;
            for (int i = 0; i < count; i++)
            {
                GetAxisLeft();
            }
        }

    }
    /// <summary>
    /// After 0.21 s this moves currentTopList down by one; from 0 it jumps to rotateObjectCount, so
    /// with four icons 0 becomes 4.
    /// </summary>
    public IEnumerator checkTopListRight()
    {
        yield return new WaitForSeconds(0.21f);
        if (currentTopList <= 0)
        {
            currentTopList = rotateObjectCount;
        }
        else
        {
            currentTopList--;
        }
        Debug.Log("currentTopList : " + currentTopList);
        if (rotateObjectCount < currentTopList)
        {
            int count = currentTopList - rotateObjectCount;
            for (int i = 0; i < count; i++)
            {
                GetAxisRight();
            }
        }

    }

    /// <summary>
    /// Starts a rightward press: +1 per frame until pushedRelease clears the flag, plus one counter
    /// step through moveFlag.
    /// </summary>
    public void GetAxisRight()
    {
        isRotatingPushed = true;
        axisValue = 1;
        moveFlag = 1;
    }

    public void GetAxisLeft()
    {
        isRotatingPushed = true;
        axisValue = -1;
        moveFlag = 2;
    }

    /// <summary>
    /// Runs only when no press is active: it zeroes the step and lets the view and every icon ease
    /// toward a slot.
    /// </summary>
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
        foreach (RotateListCtrl list in _RotateListCtrl)
        {
            list.autoFix();
        }
    }

    /// <summary>
    /// Eases percentPos toward a slot edge 12.5 percent wide. For example, 0.20 gives 20 / 12.5 =
    /// 1.6, so areaValue is 2 and the remainder is 7.5. That remainder is at least 6.5, so fixValue
    /// becomes 0.25 and percentPos rises each frame until it is clamped there. A smaller remainder
    /// takes the downward branch, which uses areaValue - 1. Once percentPos equals fixValue, the
    /// early return skips the rest.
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

    /// <summary>
    /// Adds rotateSpeed * h / 100 and wraps the result into 0..1: 1.005 becomes 0.005, -0.003
    /// becomes 0.997, and exactly 0 becomes 1.
    /// </summary>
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
        foreach (RotateListCtrl list in _RotateListCtrl)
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
    /// Unlike GetAxisLeft/Right, this sets no moveFlag, so steps taken through flick() never move
    /// currentTopList.
    /// </summary>
    private void getTouchValue(float pValue)
    {
        axisValue = pValue;
        isRotatingPushed = true;
    }

    /// <summary>
    /// Polls every frame. Once a press is seen, it waits pushedReleaseTime and then clears the
    /// flag, so a press made during that wait ends at the same moment.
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
    /// Applies the same wrap as Rotating to a value and returns it: 1.2 returns 0.2 and -0.1
    /// returns 0.9.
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

    public void drag(float pDistY) {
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

    /// <summary>
    /// Only AUTO_FIX responds: the flick distance becomes axisValue, so a distance of 3 moves 0.03
    /// of the loop per frame at rotateSpeed 1.
    /// </summary>
    public void flick(float pDistY) {
        switch (mMoveMethod)
        {
            case MoveMethod.EACH_MOVE:
                break;
            case MoveMethod.AUTO_FIX:
                getTouchValue(pDistY);
                break;
            case MoveMethod.DRAG:
                break;
        }
    }

    public void touchUp() {
    }
    
     /// <summary>
     /// Flick gestures go through GetAxisLeft/Right, so unlike flick() they use a unit step and
     /// advance the counter.
     /// </summary>
     public override void FlickLeftGesture(Vector3 pPosition) {
        Debug.Log("FlickLeftGesture");
        GetAxisLeft();
    }

    public override void FlickRightGesture(Vector3 pPosition) {
        Debug.Log("FlickRightGesture");
        GetAxisRight();
    }

    #endregion Gesture
}
