/*
 * Each frame pushes four size values into shader properties on the assigned renderer's material.
 * When testCheck is set and testId has changed, it first reloads the sizes from
 * DataCtrl.getTestSize. AssetBundleSpriteCheck sets testId when it shows a sprite.
 */
using UnityEngine;

public class spriteRectCheck : MonoBehaviour {

	public float[] size;

	public SpriteRenderer material;

	public Material setMat;

	public bool testCheck;

	int oldId;
	
	public int testId;


	void Update () {

		if(material != null){
			if(oldId != testId && testCheck){
				DataCtrl mDataCtrl = new DataCtrl();
				size = mDataCtrl.getTestSize(testId);
			}

			// setMat is reassigned every frame, and size must hold at least four entries for the
			// indices below.
			material.material = setMat;

			material.material.SetFloat("_Width", size[0]);
			material.material.SetFloat("_Length", size[1]);
			material.material.SetFloat("_MinWidth", size[2]);
			material.material.SetFloat("_MinLngth", size[3]);
			oldId = testId;
		}

	}


}
