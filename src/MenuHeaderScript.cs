using UnityEngine;

/// <summary>
/// Header bar of the menu screens: the menu's title sprite and a back button (child "BackBtn" whose
/// TouchUpCtrl sends to this object), forwarded to the menu that owns the header.
/// </summary>
public class MenuHeaderScript : MonoBehaviour
{
	public GameObject _callObj;
	public SpriteRenderer _MenuSprite;

	public void setMenuSprite(Sprite pSprite)
	{
		_MenuSprite.sprite = pSprite;
	}

	void actionBackBtn(GameObject pButton)
	{
		_callObj.SendMessage("actionBackBtn");
	}
}
