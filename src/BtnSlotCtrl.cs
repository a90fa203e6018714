using UnityEngine;

/// <summary>
/// A girl's slot button in the battle HUD. Its icon brightens as her skill power fills (full at 100).
/// </summary>
public class BtnSlotCtrl : MonoBehaviour
{
	public GameObject _girl;
	public BattleGirlCtrl _battleGirlCtrl;
	public GameObject _BtnCharacter;				// holds the icon SpriteRenderer
	public SpriteRenderer _AttriMarkSpriteRenderer;
	public float skillValue = 0;					// mirrors BattleGirlCtrl.skillPower (0-100)

	void Update()
	{
		if (_battleGirlCtrl == null && _girl != null) {
			_battleGirlCtrl = _girl.GetComponent<BattleGirlCtrl>();
		}
		if (_battleGirlCtrl == null) {
			return;
		}
		skillValue = _battleGirlCtrl.skillPower;
		// Grey (0.5) when empty, full colour when the skill is ready.
		float c = 0.5f + 0.5f * Mathf.Clamp01(skillValue / 100f);
		_BtnCharacter.GetComponent<SpriteRenderer>().color = new Color(c, c, c, 1f);
	}

	public void getItemSlotAnimation()
	{
		iTween.ShakeScale(gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0f), "time", 0.3f));
	}

	public void selfDestory()
	{
		Destroy(gameObject);
	}
}
