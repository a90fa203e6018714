/*
 * Builds the character selection row. Start sets the background, fetches all characters from
 * GameCtrl and creates one button for each id in charaArrange, in that order. Locked characters
 * get the locked sprite and a disabled collider. Each button's _RecvObject points here, and
 * actionBtnCharacter passes the button on to _ReceiveObject by message.
 */
using UnityEngine;
public class CharacterListManager : MonoBehaviour {

    public CharacterEntity[] charaList;
    public Sprite[] lockCharaSprite;
    public Sprite[] unLockCharaSprite;
	public GameObject character;

	public GameObject CharacterBox;

	private GameObject mCharaView;
	public Sprite bg;

    /// <summary>
    /// Sets the display order by character id. An id not found in charaList creates no button, but
    /// its slot position is still left empty.
    /// </summary>
    private int[] charaArrange = {3,2,1,5,4,6};    
    public GameObject _ReceiveObject;
    
    // Use this for initialization

	void Start () {
        GameCtrl.GetInstance().setBgSprite(bg);
        DataCtrl tDataCtrl = new DataCtrl ();
		charaList = GameCtrl.GetInstance ().getTCharacterAll ();
		for (int i = 0; i < charaArrange.Length; i++) {
						for (int j = 0; j < charaList.Length; j++) {
								if(charaArrange[i] == charaList [j].mCharactersId){
									var item = Instantiate (character) as GameObject;				
									item.transform.parent = CharacterBox.transform;
                                    item.GetComponent<TouchUpCtrl>()._RecvObject = gameObject;
									item.name = charaList [j].mCharactersId.ToString ();
									if (charaList[j].tCharactersUnlocked == 1) {
										// Sprites are indexed by id minus one, so id 3 uses
										// element 2 of either array.
										item.GetComponent<SpriteRenderer>().sprite = unLockCharaSprite [int.Parse (item.name) - 1];
										Debug.Log ("unlockedCharacter" + charaList [j].mCharactersName);
									} else {
										item.GetComponent<SpriteRenderer>().sprite = lockCharaSprite [int.Parse (item.name) - 1];
										Debug.Log ("lockedCharacter" + charaList [j].mCharactersName);
										item.collider.enabled = false;
									}	
									// Slots are 2.6 units apart: slot 0 sits at x = -6.5 and slot
									// 5 at x = 6.5.
									item.transform.localPosition = new Vector3(-6.5f +  i * 2.6f ,0,0);
									break;
								}
						}
				}
        }

    public void setReceiveObject(GameObject pObj ){
        _ReceiveObject = pObj;
    }
	private void actionBtnCharacter(GameObject pObj){
		// The name was set to the numeric id when the button was created, so this parse gets the
		// id back.
		var name = int.Parse (pObj.name);
		Debug.Log ("CharacterMasterId" + name);
   

        _ReceiveObject.SendMessage("actionBtnCharacter" , pObj);
	}
}
