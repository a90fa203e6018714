/*
 * Shows an end-of-mission result board: initValue blanks the coin and experience readouts, hides
 * the item objects and the OK button, then starts setResultValues. That coroutine reveals each
 * part on a fixed schedule, running countUp for coins and then experience, switching items on one
 * by one and finally enabling OK. actionBackBoard speeds this up by clearing the shared count flag
 * and the item delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultMenuCtrl : MonoBehaviour {

	// Gui objects
	public TextMesh _MissionName;
    public TextMesh _Coins;
    public TextMesh _Exp;
    public GameObject _BtnOk;
    public GameObject[] _Items;
    /// <summary>
    /// Shared by every countUp run; clearing it ends whichever count loop is running at its next
    /// tick.
    /// </summary>
    bool aCountup = true;
    private float aItemTime = 0.4f;

    /// <summary>
    /// pMenuObj becomes the OK button's receiver object.
    /// </summary>
    public void initValue(GameObject pMenuObj, ResultEntity pResult,string pAreaName ,string pMissionName)
    {
		
		_MissionName.text = pAreaName + " 〜 " + pMissionName + " 〜" ;
        
        _BtnOk.GetComponent<TouchUpCtrl>()._RecvObject = pMenuObj;
		
        _BtnOk.SetActive(false);
        for(int i = 0; i < _Items.Length ; i++)
        {
            _Items[i].SetActive(false);
        }
        _Coins.text = "0";
        _Exp.text = "0";

        // Runs only after everything is hidden and zeroed, so the reveal always starts from a
        // blank board.
        StartCoroutine(setResultValues(pResult));
        
    }

    IEnumerator setResultValues(ResultEntity pResult)
    {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(countUp(_Coins, pResult.coins));

        yield return new WaitForSeconds(1.5f);
        StartCoroutine(countUp(_Exp, pResult.exp));

        yield return new WaitForSeconds(1.5f);
        for(int i = 0; i < _Items.Length ; i++)
        {
            _Items[i].SetActive(true);
            yield return new WaitForSeconds(aItemTime);
        }

        // Uses the current aItemTime, so after actionBackBoard this extra wait is zero.
        yield return new WaitForSeconds(_Items.Length * aItemTime);
        _BtnOk.SetActive(true);
    }

    IEnumerator countUp(TextMesh pView , int CountMax)
    {
        Debug.Log("Count:" + CountMax);
        aCountup = true;
        int aValue = 0;
        // Step is a fifteenth of the target but at least 1, e.g. 100 gives 6: shows 0,6,…,96, then
        // 102 ≥ 100 stops the loop.
        int upValue = Mathf.Max(1, CountMax / 15);
        // For a target of 0 or less, "0" shows once, then 1 ≥ target ends the loop.
        while(aCountup)
        {
            pView.text = aValue.ToString();
            aValue += upValue;
            if(aValue >= CountMax)
            {
                aCountup = false;
            }
            yield return new WaitForSeconds(0.1f);
        }
        // Overwrites the last stepped value with the exact target, including after an early stop.
        pView.text = CountMax.ToString();
        yield return new WaitForSeconds(0.1f);
    }

    public void actionBackBoard(GameObject pObject)
    {
        Debug.Log("Name:" + pObject.name);
        aCountup = false;
        aItemTime = 0f;
    }
}
