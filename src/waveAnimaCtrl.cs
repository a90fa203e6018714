/*
 * Shows the current and maximum wave numbers as sprites and slides the wave label across the
 * screen. Start records the girl, word and label positions so setDefaultPos can put them back
 * after an animation.
 */
using UnityEngine;

public class waveAnimaCtrl : MonoBehaviour {


    public GameObject _CurrentWaveObj;
    public GameObject _MaxWaveObj;
    public GameObject _Girl;
    public GameObject _Word;
    public GameObject _WaveLabel;
    private Vector3 _GirlPosition;
    private Vector3 _WordPosition;
    private Vector3 _WaveLabelPosition;

    public Sprite[] _NumberSprite;

	// Use this for initialization
	void Start () {

        _GirlPosition = _Girl.transform.position;
        _WordPosition = _Word.transform.position;
        _WaveLabelPosition = _WaveLabel.transform.position;


	}

    public void setMaxWaveNumber(int pMax) {
        // The number indexes _NumberSprite directly, so element 0 is the sprite for 0 and the
        // array needs more entries than the largest number.
        _MaxWaveObj.GetComponent<SpriteRenderer>().sprite = _NumberSprite[pMax];
    }

    public void setWaveNumber(int pCurrent){
        _CurrentWaveObj.GetComponent<SpriteRenderer>().sprite = _NumberSprite[pCurrent];
    }




    public void StartAnimation() {

        // Two tweens on x: in to -9 over 0.8 s, then, 0.9 s after the start, out to 22 over 0.9 s;
        // only the label moves.
        iTween.MoveTo(_WaveLabel, iTween.Hash("x", -9, "time", 0.8, "easetype", iTween.EaseType.easeOutQuart));
        iTween.MoveTo(_WaveLabel, iTween.Hash("x", 22, "delay",0.9f,"time", 0.9f, "easetype", iTween.EaseType.easeInQuart));


    }

    /// <summary>
    /// Uses the positions saved in Start, so calling it before Start moves all three to the origin.
    /// </summary>
    public void setDefaultPos() {
        _Girl.transform.position = _GirlPosition;
        _Word.transform.position = _WordPosition;
        _WaveLabel.transform.position = _WaveLabelPosition;
    }



}
