/*
 * Lets the user drag the parent object vertically: actionTapdScrool records the parent's start
 * position and the pointer's world point. Update then moves the parent by the pointer's vertical
 * offset until the mouse button is released, messaging CtrObj when the drag starts and ends.
 */
using UnityEngine;

public class ScroolCtr : MonoBehaviour
{

    private bool scroolFlg = false;
    private bool TaodFlg = false;
    private bool dragFlg = false;
    private float DragTime = 0f;
    public GameObject CtrObj;
    private Vector3 TapPosition;
    private Vector3 TapdPosition;
    private Vector3 startPosition; // オブジェクトの始点の座標

    void actionTapdScrool()
    {
        TaodFlg = true;
        DragCheck();
    }

    void DragCheck()
    {

        if (TaodFlg == true)
        {
            startPosition = transform.parent.transform.position;
            // Uses the parent's z as the conversion depth, so pointer offsets are measured at the
            // object's depth.
            TapdPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, startPosition.z));
            dragFlg = true;
            CtrObj.SendMessage("dragMoveStart");
        }
    }

    void Update()
    {

        if (Input.GetMouseButtonUp(0))
        {
            if (dragFlg == true)
            {
                CtrObj.SendMessage("dragMoveEnd");
            }


            // Resets on every button release, even when no drag was active.
            TaodFlg = false;
            dragFlg = false;
        }

        if (dragFlg == true)
        {
            DragTime += Time.deltaTime;

            TapPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, startPosition.z)) - TapdPosition;
            // Only y follows the pointer; x and z stay at the start position.
            transform.parent.position = startPosition + new Vector3(0, TapPosition.y, 0);
        }
    }
}
