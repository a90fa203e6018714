/*
 * Base for touch-handling objects: it finds the object under the pointer or a touch by raycasting
 * from a camera, forwards a button press to a receiver by SendMessage, and tweens the object's
 * local scale up or back. Start fills in the main camera and this object as the defaults for the
 * action camera and the receiver.
 */
using UnityEngine;

public class TouchCtrl : MonoBehaviour {
	
	public GameObject _RecvObject = null;
	public string _RecvMethod = string.Empty;
	public int _SEIndex = 1;
	public bool _isSEShot = false;
	public Camera _ActionCamera = null;
	public string _DefaultName = "SceneCtrl";
	public bool _ScaleUp = true;
	public float _ScaleUpSize = 1.1f;
	
	protected string SCALE_UP = "UP";
	protected string SCALE_DEFAULT = "DEFAULT";
	/// <summary>
	/// ScaleTo uses this as its base scale, so whatever sets it must do so before ScaleTo runs.
	/// </summary>
	protected Vector3 mDefaultScale = Vector3.zero;	
	protected AudioCtrl mAudioCtrl = null;	
	
	public virtual void Start ()
	{
		if (_ActionCamera == null)
		{
			_ActionCamera = Camera.main;
		}
		
		if (_RecvObject == null)
		{
			_RecvObject = gameObject;
		}
		
		mAudioCtrl = AudioCtrl.GetInstance();
	}
	
	public GameObject getTouchGameObject()
	{
		return getTouchGameObject(Camera.main, Vector3.zero);
	}
	
	public GameObject getTouchGameObject(Vector3 pPosition)
	{
		return getTouchGameObject(Camera.main, pPosition);
	}
	
	public GameObject getTouchGameObject(Camera pCamera)
	{
		return getTouchGameObject(pCamera, Vector3.zero);
	}
	
	public GameObject getTouchGameObject(Camera pCamera, Vector3 pPosition)
	{
		Ray mRay;
		// Vector3.zero means use the current mouse position, so a real screen position of (0,0,0)
		// is also read as the mouse.
		if (pPosition == Vector3.zero )
		{
			mRay = pCamera.ScreenPointToRay(Input.mousePosition);	
		}
		else
		{
			mRay = pCamera.ScreenPointToRay(pPosition);
		}
		RaycastHit mHit = new RaycastHit();

		// Only 3D colliders within 10000 units are hit; the hit object is returned, or null if
		// nothing was hit.
		if (Physics.Raycast(mRay, out mHit, 10000f))
		{
			return mHit.collider.gameObject;
		}
		return null;
		
	}
	
	public GameObject getTouchGameObject(Camera pCamera, int touchId)
	{

		// touchId indexes Input.touches, so it must be below Input.touchCount.
		Ray mRay = pCamera.ScreenPointToRay(Input.touches[touchId].position);	
		RaycastHit mHit = new RaycastHit();
		
		if (Physics.Raycast(mRay, out mHit, 10000f))
		{
			return mHit.collider.gameObject;
		}
		return null;
		
	}
	
	/// <summary>
	/// ボタンのコントローラーに送る
	/// </summary>
	/// <param name="pRecvObject">P recv object.</param>
	/// <param name="pValue">P value.</param>
	public void sendMessageButtonController(GameObject pRecvObject, GameObject pValue)
	{
		// An empty _RecvMethod takes the pressed object's name once and keeps it, so later presses
		// of other objects reuse that name.
		if (_RecvMethod.Length == 0)
		{
			_RecvMethod = pValue.name;
		}
		
		// e.g. a pressed object named Start sends actionStart with that object as the argument.
		pRecvObject.SendMessage("action" + _RecvMethod,pValue,SendMessageOptions.DontRequireReceiver);	
	}
	
	public void ScaleTo(bool pScaleUp,string pPt,float pScaleUpSize)
	{
		// Does nothing when pScaleUp is false or pPt is neither UP nor DEFAULT; only x and y are
		// scaled.
		if (pScaleUp)
		{
			if (pPt == SCALE_UP)
			{
				Vector3 mScale = mDefaultScale; 
				mScale.x *= pScaleUpSize;
				mScale.y *= pScaleUpSize;
				iTween.ScaleTo(gameObject, iTween.Hash("time",0.2f,"x",mScale.x, "y",mScale.y,"islocal",true, "ignoretimescale",true));
				   
			}
			else if (pPt == SCALE_DEFAULT)
			{
				iTween.ScaleTo(gameObject, iTween.Hash("time",0.2f,"x",mDefaultScale.x, "y",mDefaultScale.y,"islocal",true, "ignoretimescale",true));
			}
		}
	}
}
