/*
 * Tracks the fever gauge and runs fever mode: points build up to a cap of 100, then a "ready"
 * label appears, and starting fever drains the points over time. addFeverPoint fills the gauge,
 * setFeverModeIsReady and feverReadyTextAnimation show the prompt, startFeverMode and startFever
 * switch modes, and Update drains the points and redraws the gauge. The flags isFeverReady,
 * isFeverMode and tapFeaverPoint block re-entry at each stage. Update does nothing while the
 * battle manager is displaying a wave.
 */
using UnityEngine;
using System.Collections;

public class FeverManager : MonoBehaviour
{
	public BattleGameManager battleGameManager;
	public GameObject _GameCtrl;
	public GameObject _Descriptions;
	public GameObject _FeverTimeLabel;
	GameObject mFeverTimeLabel;
	public GameObject _FeverTimeCirCle;
	GameObject mFeverTimeCirCle;

	public BoyExchange _BoyExchange;
	float FEVER_POINT_MAX = 100;
	float FEVER_TIMe_MAX = 100;
	float feverPoint;
	float feverTime;
	public bool isFeverMode;
	public bool isFeverReady;
	public bool tapFeaverPoint;
	
	Vector3 boysHead = new Vector3 (0.5f, 2, -10);

	Vector3 besideGauge;
	public GameObject[] FerverGaugeObj;
	public Sprite[] FerverGaugeSprite;

	bool circleColorAlpha = true;
	Color circleColor;

	/// <summary>
	/// Drain rate in points per second: at 10, a full gauge of 100 lasts 10 seconds of fever.
	/// </summary>
	public float mSpeed = 10.0f;

	void Start () 
	{
		battleGameManager = GetComponent<BattleGameManager>();
	}
	
	void Update () 
	{
		// Gauge drain and the circle animation both pause while a wave banner is shown.
		if (battleGameManager.displayingWave)
		{
			return;
		}
		if (isFeverMode)
		{
			useFeverPoint();
		}
		else
		{
			updateGaugeLength();
		}
		if (mFeverTimeCirCle != null)
		{
			// Rotation is applied per frame and scaled by timeScale, so the circle stops turning
			// when the game is paused.
			mFeverTimeCirCle.transform.Rotate(0, 0, -8 * Time.timeScale);
			
			circleColor = mFeverTimeCirCle.GetComponent<SpriteRenderer>().color;
			// Alpha steps 0.02 per frame, so a fade from 1 to 0 or back takes about 50 frames,
			// giving a continuous pulse.
			if (circleColorAlpha)
			{
				circleColor.a -= 0.02f;
				mFeverTimeCirCle.GetComponent<SpriteRenderer>().color = circleColor;
				if (circleColor.a <= 0)
				{
					circleColorAlpha = false;
				}
			}
			else
			{
				circleColor.a += 0.02f;
				mFeverTimeCirCle.GetComponent<SpriteRenderer>().color = circleColor;
				if (circleColor.a >= 1)
				{
					circleColorAlpha = true;
				}
			}
		}
	}
	
	void updateGaugeLength()
	{
		changeFerverGuage(feverPoint / 100);
	}

	/// <summary>
	/// Turns a fill ratio into a count of lit segments, one for each full 0.2: for example, 65
	/// points gives 0.65 and lights 3 segments. Sprite 1 is lit, sprite 0 is unlit, and lit
	/// segments fill from index 0.
	/// </summary>
	public void changeFerverGuage(float pValue)
	{
		int num = 0;
		if (pValue >= 1)
		{
			num = 5;
		}
		else if (pValue >= 0.8f)
		{
			num = 4;
		}
		else if (pValue >= 0.6f)
		{
			num = 3;
		}
		else if (pValue >= 0.4f)
		{
			num = 2;
		}
		else if (pValue >= 0.2f)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		
		for (int i = 0; i < FerverGaugeObj.Length; i++)
		{
			if (num > 0)
			{
				FerverGaugeObj[i].GetComponent<SpriteRenderer>().sprite = FerverGaugeSprite[1];
				num--;
			}
			else
			{
				FerverGaugeObj[i].GetComponent<SpriteRenderer>().sprite = FerverGaugeSprite[0];
			}
		}
	}
	
	public void addFeverPoint(float pPoint)
	{
		// Points are ignored while the gauge is ready, fever is running, or the 0.6 s start delay
		// is under way, so the gauge cannot overfill or restart.
		if (isFeverReady || isFeverMode || tapFeaverPoint)
		{
			return;
		}
		feverPoint += pPoint;
		if (feverPoint >= FEVER_POINT_MAX)
		{
			// Clamps the value so the gauge reads exactly full, for example 95 + 10 becomes 100.
			feverPoint = FEVER_POINT_MAX;
			isFeverReady = true;
			Invoke("setFeverModeIsReady", 0.5f);
		}
	}

	void setFeverModeIsReady()
	{
		// Skips the prompt if fever began during the 0.5 s delay.
		if (isFeverMode || tapFeaverPoint)
		{
			return;
		}
		StartCoroutine(feverReadyTextAnimation());
	}

	public void startFeverMode()
	{
		// A repeat call while fever is running does nothing. During the 0.6 s delay isFeverMode is
		// still false, so a second call here would start another cut-in.
		if (!isFeverMode)
		{
			isFeverReady = false;
			battleGameManager._FeverCutInCtrl.startCutIn();
			StartCoroutine("startFever");
		}
	}

	public IEnumerator startFever()
	{
		// Blocks addFeverPoint and the prompt coroutine until fever actually starts.
		tapFeaverPoint = true;
		yield return new WaitForSeconds(0.6f);
		isFeverReady = false;
		isFeverMode = true;
		tapFeaverPoint = false;
		battleGameManager._teamGirlsCtrl.setRotateSpeedFever();
		_BoyExchange.endFerverMotion();
		// Removes the ready label and circle once fever begins.
		Destroy(mFeverTimeLabel);
		Destroy(mFeverTimeCirCle);
	}
	
	public void useFeverPoint()
	{
		feverPoint -= Time.deltaTime  * mSpeed;
		// Clamps to zero and ends fever on the frame the points run out.
		if (feverPoint <= 0)
		{
			feverPoint = 0;
			finishFeverMode();
		}
		updateGaugeLength();
	}
	
	void finishFeverMode()
	{
		isFeverMode = false;
		battleGameManager._teamGirlsCtrl.setRotateSpeedNormal();
		battleGameManager.feverReport();
	}

	IEnumerator feverReadyTextAnimation()
	{
		mFeverTimeLabel = Instantiate(_FeverTimeLabel) as GameObject;
		mFeverTimeLabel.name = "FeverLabel";
		// The label is parented under _Descriptions. Its TouchUpCtrl forwards taps to _GameCtrl.
		mFeverTimeLabel.transform.parent = _Descriptions.transform;

		if (battleGameManager.checkIsTutorial())
		{
			// In the "battleFeverReady" tutorial step the tap target moves to the Boy_pnl object,
			// which calls StartFever, and the label's own collider is disabled.
			if (battleGameManager.mTutorialManager.mScene == "battleFeverReady")
			{
				TouchUpCtrl TouchUp = GameObject.Find("Boy_pnl").AddComponent<TouchUpCtrl>();
				TouchUp._RecvObject = _GameCtrl;
				TouchUp._RecvMethod = "StartFever";
				TouchUp._ScaleUp = false;
				mFeverTimeLabel.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				
				mFeverTimeLabel.GetComponent<TouchUpCtrl>()._RecvObject = _GameCtrl;
			}
		}
		else
		{
			mFeverTimeLabel.GetComponent<TouchUpCtrl>()._RecvObject = _GameCtrl;
			// Outside the tutorial, the label's collider is turned on after 2 s.
			Invoke("setCollider",2f);
		}
		yield return new WaitForSeconds(2f);
		// If fever started or was tapped during the 2 s wait, the circle is not created.
		if (isFeverMode || tapFeaverPoint)
		{
			yield break;
		}
		_BoyExchange.isFerverMotion = true;
		mFeverTimeCirCle = Instantiate(_FeverTimeCirCle) as GameObject;
		// The circle is offset by 0.7 on x and 1 on z from the prefab's position.
		mFeverTimeCirCle.transform.Translate(0.7f, 0, 1);
		mFeverTimeCirCle.name = "FeverCirCle";
		mFeverTimeCirCle.transform.parent = _Descriptions.transform;
		
	}

	private void setCollider()
	{
		mFeverTimeLabel.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

}
