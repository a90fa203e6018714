/*
 * Fills one present row: it stores the entry, chooses its item icon and shows its message.
 */
using UnityEngine;

public class PresentFrameCtrl : MonoBehaviour
{
	/// <summary>
	/// アイテム別アイコン配置
	/// </summary>
	public Sprite[] _iconSprite;
	public PresentEntity _present;
	public SpriteRenderer _icon;
	public TextMesh _message;
	public TextMesh _num;

	public void initValue(PresentEntity plist)
	{
		_present = plist;

		// Item types 0 to 4 select the icon at the same index; any other type leaves the sprite
		// unchanged.
		switch (_present.itemType) {
		case 0:
			_icon.sprite = _iconSprite[0];
			break;
		case 1:
			_icon.sprite = _iconSprite[1];
			break;
		case 2:
			_icon.sprite = _iconSprite[2];
			break;
		case 3:
			_icon.sprite = _iconSprite[3];
			break;
		case 4:
			_icon.sprite = _iconSprite[4];
			break;
		}
		_message.text = _present.message;
	}

	public PresentEntity getValue() {
		return _present;
	}

}
