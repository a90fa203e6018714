/*
 * Plays background music on one audio source and short sound effects on a pool of sources, as a
 * single instance that is kept across scene loads. Other code reaches it through GetInstance and
 * picks clips by index into the _BGM, _SE and _SE_BATTLE arrays, with eAudioSE naming some _SE
 * indices by purpose. Each effect goes to the first pool source that is not playing at that
 * moment.
 */
using UnityEngine;

public class AudioCtrl : MonoBehaviour
{		
		//Parameters-------=---------------------------------------------------
		public AudioSource	_AudioSourceBGM;
		public AudioSource[] _AudioSourceSE;
		public AudioClip[]	_SE;
		public AudioClip[]	_SE_BATTLE;
		public AudioClip[]	_BGM;
		private	static	AudioCtrl instance;
		public	float		_PositionZ = -5f;
		// _SE indices by purpose (Const.SE_*)
		public static class eAudioSE
		{
			public const int Confirm = Const.SE_KETTEI;
			public const int Check = Const.SE_KETTEI;
			public const int Alert = Const.SE_CANCEL;
			public const int GetCoin = Const.SE_ITEM_GET;
		}
		//---------------------------------------------------------------------
	
	//Function---------------------------------------------------------------
	void Awake ()
	{
		// Only the first instance to wake survives; a later duplicate removes just this component,
		// not its game object.
		if( instance != null ) {
			Destroy( this );
			return;
		}
		
		instance = this;
		DontDestroyOnLoad( gameObject );
	}

	public static AudioCtrl GetInstance()
	{
			// Returns null until some instance's Awake has run.
			return instance;
	}

	public void playBGM(int pBGMNumber)
	{
			_AudioSourceBGM.volume = ConstValues.SOUND_BGM_VOLUME;
			_AudioSourceBGM.clip = _BGM[pBGMNumber];
			_AudioSourceBGM.Play();
	}

	public void playSE(int pSENumber, float pVolume = 1.0f)
	{
			playSE(pSENumber, Vector3.zero, true, pVolume);
	}

	public void playSE(int pSENumber, Vector3 pPosition, bool pFlgPositionZ = true, float pVolume = 1.0f)
	{
			// If every source checked is busy, the loop finds none and the effect is not played.
			// pPosition is a value copy, so overriding its z does not change the caller's vector.
			for (int i = 0; i < _AudioSourceSE.Length -1; i++)
			{
					 if (!_AudioSourceSE[i].isPlaying) {
							
							if(pFlgPositionZ) {
									pPosition.z = _PositionZ; 
							}
							_AudioSourceSE[i].transform.position = pPosition;
				            _AudioSourceSE[i].volume = pVolume;
							_AudioSourceSE[i].clip = _SE[pSENumber];
							_AudioSourceSE[i].Play();
							break;
					 }
			}
	}
			
	public void playSEBATTLE(int pSENumber)
	{
			playSEBATTLE(pSENumber, Vector3.zero);
	}

	public void playSEBATTLE(int pSENumber, Vector3 pPosition, bool pFlgPositionZ = true)
	{
			// Volume is not set here, so the chosen source plays at whatever volume an earlier
			// playSE call left on it.
			for (int i = 0; i < _AudioSourceSE.Length -1; i++)
			{
					 if (!_AudioSourceSE[i].isPlaying) {

							if(pFlgPositionZ) {
									pPosition.z = _PositionZ; 
							}
							_AudioSourceSE[i].transform.position = pPosition;
							_AudioSourceSE[i].clip = _SE_BATTLE[pSENumber];
							_AudioSourceSE[i].Play();
							break;
					 }
			}
	}

	public void stopBGM()
	{
			_AudioSourceBGM.audio.Stop();
	}
	
	public void stopSE(int pSEIndex)
	{
			// pSEIndex selects a pool source, not a clip.
			_AudioSourceSE[pSEIndex].audio.Stop();
	}

	public void stopSEAll()
	{
			for (int i = 0; i < _AudioSourceSE.Length -1; i++)
			{
					_AudioSourceSE[i].audio.Stop();
			}
	}
}
