/*
 * Loads costume sprites 1 to 30 from asset bundles one after another and places each in a grid of
 * clones of a sample object.
 */
using UnityEngine;
using System.Collections;

public class checkAssetTest : MonoBehaviour {

	public GameObject _SampleObj;
	public SpriteRenderer obj_01;
	public SpriteRenderer obj_02;
	public SpriteRenderer obj_03;
    string path01 = "002_costumes";
    string path02 = "023_costumes";
    string path03 = "025_costumes"; 

	// Use this for initialization
	void Start () {
		StartCoroutine(CheckAllCostumes());
	}
	
	private IEnumerator CheckAllCostumes()
	{
		int max = 30;
		float row = 1f;
		float col = 1f;
				float y = 0f;
				
		for (int i = 1; i <= max; i++)
		{
			string path = i.ToString()+"/"+i.ToString("D3")+"_costumes";
			// The name is zero-padded, so 7 gives "007_costumes".
			path = i.ToString("D3")+"_costumes";
						float x = i*10;
						// col is raised before use, so each row holds five objects at x 20 to 60;
						// after x 60 the row drops by one, moving y from 20 to 0 and then to -20.
						if(col >= 6){
								col = 1;
								row--;	
						}
						col++; 
						GameObject obj = Instantiate(_SampleObj) as GameObject;
						obj.name = i.ToString();
						Vector3 pos = new Vector3(col*10,row*20,0);
						obj.transform.position   = pos;
						SpriteRenderer _renderer = obj.GetComponent<SpriteRenderer>();
                        // Waits for each bundle to load before creating the next object.
                        yield return StartCoroutine(loadAsset(path, _renderer));
				}
	}
    private IEnumerator loadAsset(string fileName, SpriteRenderer obj) 
    {
        DLManager mDLManager = Singleton<DLManager>.GetInstance();
        string URL = mDLManager.getFilePathWithOS("Test", fileName, "iOS");
        // Version 1 lets a cached copy of the bundle be reused instead of downloaded again.
        using (var www = WWW.LoadFromCacheOrDownload (URL,1)) { 
            yield return www;

            if (string.IsNullOrEmpty (www.error)) {      
                AssetBundle assetBundle = www.assetBundle;
                obj.sprite = (Sprite)assetBundle.mainAsset;
                // Unload(false) frees the bundle but keeps the loaded sprite; on error the clone
                // keeps the sample's sprite.
                assetBundle.Unload (false);
            }
            www.Dispose();
        }
    }
}
