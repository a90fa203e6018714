/*
 * Moves one list item along the parent RotateViewCtrl's iTween path, using percentPos in 0 to 1 as
 * its place on the path. Each item also fades by depth, and can be snapped to one of eight evenly
 * spaced stops.
 */
using UnityEngine;

public class RotateListCtrl : MonoBehaviour {
    public RotateViewCtrl _RotateViewCtrl;
    public float percentPos;
    public float fixValue;
	
    public void setPercentPos(float pPercentPos) {
        if (_RotateViewCtrl == null) {
            _RotateViewCtrl = transform.parent.gameObject.GetComponent<RotateViewCtrl>();
        }
        transform.position = iTween.PointOnPath(_RotateViewCtrl.path, pPercentPos);
		percentPos = pPercentPos;
    }
	
    public void rotating(float h) {
        float plusPos = _RotateViewCtrl.rotateSpeed * h;
        // Wraps past either end, so 0.98 plus 0.05 becomes 0.03.
        percentPos += plusPos / 100;
        if (percentPos >= 1) {
            float restValue = percentPos - 1;
            percentPos = 0;
            percentPos += restValue;
        }else if (percentPos <= 0) {
            float restValue = percentPos;
            percentPos = 1;
            percentPos += restValue;
        }
		GetPos();
    }
	
	private void GetPos() {
		transform.position = iTween.PointOnPath(_RotateViewCtrl.path, percentPos);
		UnityEngine.SpriteRenderer mySPRenderer = gameObject.GetComponent<SpriteRenderer>();
		// Farther items (larger z) are drawn more transparent, down to alpha 0.2 at z of 4 or
		// more.
		if (transform.position.z >= 4f) {
			mySPRenderer.color = new Color (1f, 1f, 1f, 0.2f);
		}
		else if (transform.position.z >= 2f) {
			mySPRenderer.color = new Color (1f, 1f, 1f, 0.4f);
		}
		else if (transform.position.z >= 0f) {
			mySPRenderer.color = new Color (1f, 1f, 1f, 0.6f);
		}
		else if (transform.position.z >= -1f) {
			mySPRenderer.color = new Color (1f, 1f, 1f, 0.8f);
		}
		else {
			mySPRenderer.color = new Color (1f, 1f, 1f, 1f);
		}	
	}
	
	public void autoFix() {
		if (percentPos == fixValue) {
			return;
		}
		// Stops lie every 0.125. At 0.35, nowPos is 3 and restValue is 10, so it moves up toward
		// 0.375.
		float nowPos = Mathf.Round(percentPos * 100 / 12.5f);
		float restValue = percentPos * 100 % 12.5f;
		if (restValue == 0) {
			return;
		}
		if (restValue >= 6.5f) {
			fixValue = nowPos * 12.5f / 100;
			// Each call moves one frame's worth of distance and changes only percentPos, not the
			// transform.
			percentPos += Time.deltaTime * _RotateViewCtrl.fixSpeed / 100;
			if (percentPos >= fixValue) {
				percentPos = fixValue;
			}
		}else {
			fixValue = (nowPos - 1) * 12.5f / 100;
			percentPos -= Time.deltaTime * _RotateViewCtrl.fixSpeed / 100;
			if (percentPos <= fixValue) {
				percentPos = fixValue;
			}
		}
	}
}
