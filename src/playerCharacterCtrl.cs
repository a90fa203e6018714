/*
 * Slides the attached object in from x = -13 with a fade when it starts, and fadeOutView reverses
 * the slide and fade.
 */
using UnityEngine;

public class PlayerCharacterCtrl : MonoBehaviour {

	void Start () {
        fadeInView();
	}

    public void fadeInView()
    {
        iTween.MoveFrom(gameObject, iTween.Hash("x", -13f, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.FadeFrom(this.gameObject, 0f, 0.2f);
    }

    public void fadeOutView()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", -13f, "time", 0.4f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.FadeTo(this.gameObject, 0f, 0.2f);
        // The one-second delay lets the 0.4 s move and the 0.2 s fade finish before the object is
        // removed.
        Destroy(gameObject, 1f);
    }
}
