using UnityEngine;

/// <summary>
/// Battle HUD state on the BattleGameCtrl object: the pause overlay and the lane lines.
/// While isPaused, attack, fever and skill input is ignored (BattleGameCtrl).
/// </summary>
public class BattleUICtrl : MonoBehaviour
{
	public bool isPaused = false;
	public GameObject _pauseBg;			// black overlay with a SpriteRenderer
	public GameObject[] _linesObj;

	// Stops monsters and shooting and darkens the screen (e.g. while a skill alert is shown).
	public void PauseProces()
	{
		isPaused = true;
		_pauseBg.SetActive(true);
		_pauseBg.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.5f);
		GetComponent<BattleGameCtrl>()._battleGameManager._monsterManager.stopMotion();
	}

	// Undoes PauseProces (also after a continue from game over).
	public void battleContinue()
	{
		isPaused = false;
		_pauseBg.SetActive(false);
		GetComponent<BattleGameCtrl>()._battleGameManager._monsterManager.restartMotion();
	}
}
