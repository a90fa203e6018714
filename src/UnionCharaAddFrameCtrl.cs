/*
 * Shows one item that can be added in a union, taking its sprite from _AddcharaSprite with
 * unionItemId used directly as a 0-based index. setSelect shows or hides a selection mark, which
 * starts hidden in Start. isSelect mirrors the last setSelect call.
 */
using UnityEngine;

public class UnionCharaAddFrameCtrl : MonoBehaviour {

	
	//現在選択中のキャラ
	public GameObject _AddCharacter;
	
	public Sprite[] _AddcharaSprite;
	public GameObject _Select;
	public bool isSelect;
	
	UnionItemEntity mUnionItem;
	
	// Use this for initialization
	void Start () {
		_Select.SetActive(false);
	}
	
	public UnionItemEntity getUnionItem(){ return mUnionItem; }
	
	public void initValue(UnionItemEntity pUnionItem){
		mUnionItem = pUnionItem;
		_AddCharacter.GetComponent<SpriteRenderer>().sprite = _AddcharaSprite[pUnionItem.unionItemId];
		
	}
	
	public void setSelect(bool pSelectFlag){
		isSelect = pSelectFlag;
		_Select.SetActive(pSelectFlag);
	}
}
