/*
 * Shows a touch-screen keyboard for text or numeric entry, copies the typed value into a TextMesh,
 * and reports the outcome to a caller through SendMessage. A caller starts input with
 * TextInputView or NumberInputView, which store the starting text, the length limits, the callback
 * object and three callback names, then set InputFlg. Update polls the keyboard each frame while
 * InputFlg is set, accepting or rejecting the text once the keyboard reports done. In push-button
 * mode, accepted text is not closed automatically; closing then goes through actionTextCloseView.
 */
using UnityEngine;


public class InputTextDate : MonoBehaviour
{
    public float time;
    private bool PurcahsesFlg;
    // Instanceへのアクセスを提供するstatic変数
    protected static InputTextDate instance;
	
	public string text;
	private string startText;
	/// <summary>
	/// Accepted lengths run from MinMoji to MaxMoji, both inclusive.
	/// </summary>
	public int MaxMoji;
	public int MinMoji;
	private GameObject callBackObj;
	public bool InputFlg ;
	
	// インスタンス作成時のイベント
	void Awake()
    {
        // Keeps this object across scene loads, so the cached Instance stays usable.
        DontDestroyOnLoad(gameObject);
		CompleteButton.SetActive(false);
		reInputButton.SetActive(false);
		BackObj.SetActive(false);
    }
	
	public GameObject BackObj;
	public GameObject CompleteButton;
	public GameObject reInputButton;
	public bool notCancelFlg;
	public TextMesh ViewText;
    public bool pushButtonFlg;
	private string[] completeMethod;
	   //Instance を取得するプロパティ
    public static InputTextDate Instance
    {
        get
        {
            // Looks up the scene object lazily on first access and caches it.
            if (instance == null)
            {
                // シーン上から対象の型にキャストできるインスタンスを取得
                instance = (InputTextDate)FindObjectOfType(typeof(InputTextDate));
               
                if (instance == null)
                {
                    Debug.LogError("PurchasesCtr Instance Error");
                }
            }
            return instance;
        }
    }
	
	private TouchScreenKeyboard keyboard;


	public void Update (){

		// Relies on keyboard having been opened by one of the view methods, which set InputFlg
		// only after opening it.
		if(InputFlg == true){
			//KeyobardからTextにいれる文字を貰う
			if(ViewText != null)
            {
				if(keyboard.done){
					// With limits 1 and 8, a 9-character or empty entry is rejected; text reverts
					// to startText and callback slot 2 is sent.
					if(MaxMoji < keyboard.text.Length || keyboard.text.Length < MinMoji){

                        
                        //文字数が範囲外
						if(pushButtonFlg == false){
							text = startText;
						
								actionTextOverCancelView();
                            
                        }else{
                            actionTextOverCancelView();
                            text = startText;
                        }
					}else{
						
						// Valid text is written both to the field and to the TextMesh before any
						// callback runs.
						text = keyboard.text;
						ViewText.text = text;
                        // In push-button mode the view stays open after valid input, waiting for a
                        // button to close it.
                        if(pushButtonFlg == false){
						    TextCloseView();
                        }

					}
					

				}
			}else{
				actionTextCancelView();
			}
		}
	}
    
    public void TextInputView(int moji,GameObject callObj,string _setText,TextMesh _text,bool pushButton = false,string[] callMethod = null,int minMoji = 1)
    {
		
		startText = _setText;
		ViewText = _text;
		text = _setText;
		
        pushButtonFlg = pushButton;
        keyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default);
		
				BackObj.SetActive(true);
				CompleteButton.SetActive(pushButtonFlg);
		reInputButton.SetActive(pushButtonFlg);
		

		MaxMoji = moji;
		MinMoji = minMoji;
		
		callBackObj = callObj;
		InputFlg = true;
		
		// Slots hold the callback names for complete, cancel and too-long/too-short, in that
		// order.
		completeMethod = new string[3];
		string _tmp = "cancelText";
		// Missing slots repeat the last name given, so {"ok","ng"} becomes {"ok","ng","ng"}. A
		// single-element array is ignored and the defaults are used.
		if(callMethod != null && callMethod.Length > 1){
			for(int i = 0;i < completeMethod.Length;i ++){
				if(i >= callMethod.Length){
					completeMethod[i] = _tmp;
				}else{
					_tmp = callMethod[i];
				  completeMethod[i] = callMethod[i];
				}
			}
		}else{
		  completeMethod[0] = "completeText";
		  completeMethod[1] = "cancelText";
		  completeMethod[2] = "cancelText";
		}
		
	}
	
	/// <summary>
	/// Same as TextInputView, except the keyboard opens as a number pad.
	/// </summary>
	public void NumberInputView(int moji,GameObject callObj,string _setText,TextMesh _text,bool pushButton = false,string[] callMethod = null,int minMoji = 1)
    {
		
		startText = _setText;
		ViewText = _text;
		text = _setText;
		
        pushButtonFlg = pushButton;
        keyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.NumberPad);
		
				BackObj.SetActive(true);
				CompleteButton.SetActive(pushButtonFlg);
		reInputButton.SetActive(pushButtonFlg);
		

		MaxMoji = moji;
		MinMoji = minMoji;
		
		callBackObj = callObj;
		InputFlg = true;
		
		completeMethod = new string[3];
		string _tmp = "cancelText";
		if(callMethod != null && callMethod.Length > 1){
			for(int i = 0;i < completeMethod.Length;i ++){
				if(i >= callMethod.Length){
					completeMethod[i] = _tmp;
				}else{
					_tmp = callMethod[i];
				  completeMethod[i] = callMethod[i];
				}
			}
		}else{
		  completeMethod[0] = "completeText";
		  completeMethod[1] = "cancelText";
		  completeMethod[2] = "cancelText";
		}
		
	}
	
	/// <summary>
	/// action~ はボタンを押したのがキーボードに返る。
	/// </summary>
	public void actionTextCloseView(){
		
		TextCloseView();
	}
	
	
	private void actionBtnOpenKey(){
		Debug.Log("openKey");
		
		keyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default);
	}
	
	/// <summary>
	/// Texts the close view.
	/// </summary>
	public void TextCloseView(){
		
		
		pushButtonFlg = false;
		notCancelFlg = false;
		
		BackObj.SetActive(false);
		CompleteButton.SetActive(false);
		reInputButton.SetActive(false);
		
		// Sends before InputFlg is cleared, so the receiver still sees input as active.
		if(callBackObj != null)callBackObj.SendMessage(completeMethod[0],SendMessageOptions.DontRequireReceiver);
		InputFlg = false;
	}
	
	/// <summary>
	/// Actions the text cancel view.
	/// </summary>
	private void actionTextCancelView(){
		
		pushButtonFlg = false;
		notCancelFlg = false;
		
		BackObj.SetActive(false);
		CompleteButton.SetActive(false);
		reInputButton.SetActive(false);
		// Unlike TextCloseView, InputFlg is cleared before the cancel callback is sent.
		InputFlg = false;
		if(callBackObj != null)callBackObj.SendMessage(completeMethod[1],SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Actions the text cancel view.
	/// </summary>
	private void actionTextOverCancelView(){
		
		pushButtonFlg = false;
		
		BackObj.SetActive(false);
		CompleteButton.SetActive(false);
		reInputButton.SetActive(false);
		InputFlg = false;
		if(callBackObj != null)callBackObj.SendMessage(completeMethod[2],SendMessageOptions.DontRequireReceiver);
	}

}
