/*
 * Keeps one ring member on the path owned by its UnionRotateViewCtrl, moving it with the view's
 * rotateSpeed and easing it toward a slot with the view's fixSpeed. _UnionRotateViewCtrl must be
 * assigned before any call, since every method reads its path or speeds.
 */
using UnityEngine;

public class UnionRotateListCtrl : MonoBehaviour
{
    public UnionRotateViewCtrl _UnionRotateViewCtrl;

    public float percentPos;
    public float fixValue;

    public void setPercentPos(float pPercentPos)
    {
        transform.position = iTween.PointOnPath(_UnionRotateViewCtrl.path, pPercentPos);
        percentPos = pPercentPos;
    }

    /// <summary>
    /// Uses the same step and wrap as the view's Rotating, then moves the transform to the new
    /// fraction.
    /// </summary>
    public void rotating(float h)
    {
        float tmp = _UnionRotateViewCtrl.rotateSpeed * h;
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

    void GetPos()
    {
        transform.position = iTween.PointOnPath(_UnionRotateViewCtrl.path, percentPos);
    }

    /// <summary>
    /// This changes only percentPos; the transform catches up on the next rotating call, which the
    /// view makes every frame even with a zero step.
    /// </summary>
    public void autoFix()
    {
        if (percentPos == fixValue)
            return;

        // 12.5 is the slot width in percent for eight slots. For example, 0.45 gives 45 / 12.5 =
        // 3.6, so areaValue is 4 and the remainder is 7.5, and the item rises to 0.5.
        float areaValue = Mathf.Round(percentPos * 100 / 12.5f);
        float remainValue = percentPos * 100 % 12.5f;
        if (remainValue == 0)
        {
            return;
        }
        else if (remainValue >= 6.5f)
        {
            fixValue = (areaValue * 12.5f) / 100;

            percentPos += Time.deltaTime * _UnionRotateViewCtrl.fixSpeed / 100f;
            if (percentPos >= fixValue)
            {
                percentPos = fixValue;
            }
        }
        else
        {
            fixValue = ((areaValue - 1) * 12.5f) / 100;
            percentPos -= Time.deltaTime * _UnionRotateViewCtrl.fixSpeed / 100f;
            if (percentPos <= fixValue)
            {
                percentPos = fixValue;
            }
        }
        
    }
}
