using UnityEngine;

/// <summary>
/// Boss battle cut-in: the label slides in, stays, and slides out within the 2.3 s it is shown.
/// </summary>
public class BossAnimaCtrl : MonoBehaviour
{
	public GameObject _BossLabel;
	private Vector3 _BossLabelPosition;

	public void StartAnimation()
	{
		// setDefaultPos puts the label back after each showing, so this is its start position.
		_BossLabelPosition = _BossLabel.transform.position;
		iTween.MoveTo(_BossLabel, iTween.Hash("x", -9, "time", 0.8f, "easetype", iTween.EaseType.easeOutQuart));
		iTween.MoveTo(_BossLabel, iTween.Hash("x", 22, "delay", 1.4f, "time", 0.9f, "easetype", iTween.EaseType.easeInQuart));
	}

	public void setDefaultPos()
	{
		_BossLabel.transform.position = _BossLabelPosition;
	}
}
