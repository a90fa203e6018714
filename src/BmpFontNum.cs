using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a number with digit sprites, right-aligned at this object: one child SpriteRenderer per digit.
/// </summary>
public class BmpFontNum : MonoBehaviour
{
	public Sprite[] numSprite;			// 0-9; replacing it recolours the next ChangeNum
	public float _DigitWidth = 0.3f;

	private List<SpriteRenderer> mDigits = new List<SpriteRenderer>();
	private bool isAnimation = false;
	private int mEndNum;
	private float mTime;
	private float mAnimationTime;

	public void ChangeNum(int pNum)
	{
		isAnimation = false;
		setNum(pNum);
	}

	// Counts up from 0 to pNum over pTime seconds.
	public void ChangeNumAnimation(int pNum, float pTime)
	{
		isAnimation = true;
		mEndNum = pNum;
		mTime = 0;
		mAnimationTime = pTime;
		setNum(0);
	}

	void Update()
	{
		if (!isAnimation) {
			return;
		}
		mTime += Time.deltaTime;
		if (mTime >= mAnimationTime) {
			isAnimation = false;
			setNum(mEndNum);
		} else {
			setNum((int)(mEndNum * (mTime / mAnimationTime)));
		}
	}

	private void setNum(int pNum)
	{
		string text = pNum.ToString();
		while (mDigits.Count < text.Length) {
			GameObject digit = new GameObject("num" + mDigits.Count);
			digit.transform.parent = transform;
			digit.transform.localPosition = new Vector3(-_DigitWidth * mDigits.Count, 0, 0);
			digit.transform.localScale = Vector3.one;
			mDigits.Add(digit.AddComponent<SpriteRenderer>());
		}
		// Digit i counts from the right; a minus sign is not drawn. Callers may hand over their digit set before
		// they have one (a girl set up before her Start): the digits then stay blank.
		for (int i = 0; i < mDigits.Count; i++) {
			char c = i < text.Length ? text[text.Length - 1 - i] : ' ';
			mDigits[i].enabled = char.IsDigit(c);
			mDigits[i].sprite = char.IsDigit(c) && numSprite != null ? numSprite[c - '0'] : null;
		}
	}
}
