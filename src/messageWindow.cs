/*
 * Draws a framed window from sprites: four corner objects are moved to the given positions, and
 * the edges between them are filled. scaleSizeView stretches one sprite per edge across the corner
 * gap. setMessageWindow and setWindowFour instead tile copies every 0.05 units; setWindowFour also
 * fills the interior with CenterSprite and groups everything under a "windowGroup" child.
 * Positions come in the order leftTop, leftBottom, rightTop, rightBottom. The tiling methods reuse
 * one template object, changing its sprite, rotation and scale between loops, so each Instantiate
 * copies the template's state at that moment.
 */
using UnityEngine;

public class messageWindow : MonoBehaviour
{
    public GameObject leftTop;
    public GameObject leftBottom;
    public GameObject rightTop;
    public GameObject rightBottom;
    public Sprite centerLength;
    public Sprite centerWith;

    //4隅以外のSprite初期化時に設定
    public Sprite CenterSprite;
    /// <summary>
    /// Optional edge sprites for setWindowFour: a null one falls back to centerLength or
    /// centerWith. CenterSprite has no fallback.
    /// </summary>
    public Sprite RightSprite;
    public Sprite LeftSprite;
    public Sprite TopSprite;
    public Sprite BottomSprite;



    //メッセージの内容設定
    void setHelpMessege()
    {

    }

    //指定されたサイズに合わせる
    void scaleSizeView(Vector3[] pos)
    {
        // pos needs at least four entries in the corner order given above.
        leftTop.transform.localPosition = pos[0];
        leftBottom.transform.localPosition = pos[1];
        rightTop.transform.localPosition = pos[2];
        rightBottom.transform.localPosition = pos[3];

        //左の枠
        GameObject left = new GameObject();
        left.AddComponent<SpriteRenderer>();
        left.GetComponent<SpriteRenderer>().sprite = centerLength;
        left.layer = leftTop.layer;
        left.transform.parent = leftTop.transform.parent;



        // The y scale is the corner gap divided by the sprite height. For example, corners at y 2
        // and -1 with a 0.5-unit sprite give a scale of 6, and the piece is centred at y 0.5.
        double yscale = (pos[0].y - pos[1].y) / centerLength.bounds.size.y;

        left.transform.localPosition = new Vector3(pos[0].x, pos[0].y - (pos[0].y - pos[1].y) / 2, 0);

        left.transform.localScale = new Vector3(1, (float)yscale, 1);
        left.name = "LeftObj";

        //右の枠
        GameObject right = new GameObject();
        right.AddComponent<SpriteRenderer>();
        right.GetComponent<SpriteRenderer>().sprite = centerLength;
        right.layer = rightTop.layer;
        right.transform.parent = rightTop.transform.parent;


        double yscale2 = (pos[2].y - pos[3].y) / centerLength.bounds.size.y;

        right.transform.localPosition = new Vector3(pos[2].x, pos[2].y - (pos[2].y - pos[3].y) / 2, 0);

        // An x scale of -1 mirrors the left edge sprite for the right side.
        right.transform.localScale = new Vector3(-1, (float)yscale2, 1);
        right.name = "RightObj";


        //上の枠
        GameObject top = new GameObject();
        top.AddComponent<SpriteRenderer>();
        top.GetComponent<SpriteRenderer>().sprite = centerWith;
        top.layer = leftTop.layer;
        top.transform.parent = rightTop.transform.parent;


        // This is left x minus right x, so it comes out negative when the right corner lies to the
        // right; the negative scale mirrors the sprite horizontally.
        double xscale = (pos[0].x - pos[2].x) / centerWith.bounds.size.x;

        top.transform.localPosition = new Vector3(pos[0].x - (pos[0].x - pos[2].x) / 2, pos[0].y, 0);

        top.transform.localScale = new Vector3((float)xscale, 1, 1);
        top.name = "TopObj";

        //下の枠
        GameObject bottom = new GameObject();
        bottom.AddComponent<SpriteRenderer>();
        bottom.GetComponent<SpriteRenderer>().sprite = centerWith;
        bottom.layer = leftTop.layer;
        bottom.transform.parent = rightTop.transform.parent;


        double xscale2 = (pos[1].x - pos[3].x) / centerWith.bounds.size.x;

        bottom.transform.localPosition = new Vector3(pos[1].x - (pos[1].x - pos[3].x) / 2, pos[1].y, 0);

        // A y scale of -1 flips the width sprite vertically for the bottom edge.
        bottom.transform.localScale = new Vector3((float)xscale, -1, 1);
        bottom.name = "BottomObj";
    }

    void OnEnable()
    {

    }

    void setSerialCode()
    {

    }


    void setMessageWindow(Vector3[] position)
    {
        leftTop.transform.localPosition = position[0];
        leftBottom.transform.localPosition = position[1];
        rightTop.transform.localPosition = position[2];
        rightBottom.transform.localPosition = position[3];

		//高さ
        GameObject centerlength = new GameObject();
        centerlength.AddComponent<SpriteRenderer>();
        centerlength.GetComponent<SpriteRenderer>().sprite = centerLength;
        centerlength.layer = rightTop.layer;

		// The template is stretched eight times in y before copying, so every copy below inherits
		// that scale.
		centerlength.transform.localScale = new Vector3 (1, 8, 1);


        // This is the number of 0.05 steps between the top and bottom corners, truncated. For
        // example, a gap of 1.02 gives 20, and the loop from 1 places 19 tiles strictly between
        // the corners.
        int height = (int)((leftTop.transform.localPosition.y - leftBottom.transform.localPosition.y) / 0.05f);


        for (int i = 1; i < height; i++)
        {

            GameObject obj = Instantiate(centerlength) as GameObject;
            obj.name = "Center" + i;
            obj.transform.parent = transform;

            obj.transform.localPosition = new Vector3(leftTop.transform.localPosition.x, leftTop.transform.localPosition.y - i * 0.05f,0);
        }

		// The right column reuses the same template rotated 180° about z and sits 0.05 to the
		// right of rightTop.
		centerlength.transform.localRotation = Quaternion.Euler (0, 0, 180);
		for (int i = 1; i < height; i++) {

			GameObject obj2 = Instantiate(centerlength) as GameObject;
			obj2.name = "Center" + i;
			obj2.transform.parent = transform;
			
			obj2.transform.localPosition = new Vector3(rightTop.transform.localPosition.x+0.05f, leftTop.transform.localPosition.y - i * 0.05f,0);
		}

		//横幅
        centerlength.GetComponent<SpriteRenderer>().sprite = centerWith;

		centerlength.transform.localScale = new Vector3 (8, 1, 1);

        // Counts the horizontal steps the same way; the bottom row goes 0.05 below leftBottom, and
        // the top row goes level with leftTop.
        int width = (int)((rightTop.transform.localPosition.x - leftTop.transform.localPosition.x) / 0.05f);

        Debug.Log("width" + width + "height" + height);
        for (int i = 1; i < width; i++)
        {

            GameObject obj = Instantiate(centerlength) as GameObject;
            obj.name = "Center" + i;
            obj.transform.parent = transform;
            obj.transform.localPosition = new Vector3(leftTop.transform.localPosition.x + i * 0.05f, leftBottom.transform.localPosition.y - 0.05f, 0);
        }

		centerlength.transform.localRotation = Quaternion.Euler (0, 0, 0);
		for (int i = 1; i < width; i++) {
			
			GameObject obj2 = Instantiate(centerlength) as GameObject;
			obj2.name = "Center" + i;
			obj2.transform.parent = transform;
			obj2.transform.localPosition = new Vector3(leftTop.transform.localPosition.x + i * 0.05f, leftTop.transform.localPosition.y, 0);
		}

		// After copying, the template itself becomes the centre fill. It moves to position[4],
		// which the array must therefore contain, and its scale grows with the grid: width 40 and
		// height 20 give 124 by 3.
		centerlength.transform.parent = transform;
		
		centerlength.transform.localPosition = position [4];
		centerlength.name = "Center";

		centerlength.transform.localScale = new Vector3 (width * 3.1f, height * 0.15f, 1);
    }

	/// <summary>
	/// New message window.
	/// </summary>
	/// <param name="position">Position.</param>
	public void setWindowFour(Vector3[] position)
	{
		
		// Every tile made below is parented to this group, which sits at local z 2 so the tiles
		// share one depth.
		GameObject left = new GameObject ();
		left.name = "windowGroup";
		left.transform.parent = transform;
		left.transform.localPosition = new Vector3 (0, 0, 2f);
		
		
		
		leftTop.transform.localPosition = position [0];
		leftBottom.transform.localPosition = position [1];
		rightTop.transform.localPosition = position [2];
		rightBottom.transform.localPosition = position [3];
		
		//高さ
		GameObject centerlength = new GameObject();
		centerlength.AddComponent<SpriteRenderer>();
		

		if (LeftSprite == null) {
			centerlength.GetComponent<SpriteRenderer> ().sprite = centerLength;
		} else {
			centerlength.GetComponent<SpriteRenderer> ().sprite = LeftSprite;
		}
		
		
		centerlength.layer = rightTop.layer;
		
		// Unlike setMessageWindow, tiles keep the sprite's own size, so each 0.05 step must match
		// the sprite size for the edges to join.
		centerlength.transform.localScale = new Vector3 (1, 1, 1);
		
		
		int height = (int)((leftTop.transform.localPosition.y - leftBottom.transform.localPosition.y) / 0.05f);
		
		for (int i = 1; i < height; i++) {
			
			GameObject obj = Instantiate (centerlength) as GameObject;
			obj.name = "LeftLength" + i;
			
			
			obj.transform.parent = left.transform;
			obj.transform.localPosition = new Vector3 (leftTop.transform.localPosition.x, leftTop.transform.localPosition.y - i * 0.05f, 0);
		}
		
		// With no RightSprite, the left sprite is reused rotated 180°. A given RightSprite is used
		// with the template's current rotation, which is still identity at this point.
		if (RightSprite == null) {

			centerlength.GetComponent<SpriteRenderer> ().sprite = centerLength;
			centerlength.transform.localRotation = Quaternion.Euler (0, 0, 180);
				//裏面を作る 
		} else {
			centerlength.GetComponent<SpriteRenderer> ().sprite = RightSprite;

		}


		for (int i = 1; i < height; i++) {
			
			GameObject obj2 = Instantiate (centerlength) as GameObject;
			obj2.name = "RightLength" + i;
			
			obj2.transform.parent = left.transform;
			obj2.transform.localPosition = new Vector3 (rightTop.transform.localPosition.x + 0.05f, leftTop.transform.localPosition.y - i * 0.05f, 0);
		}
		
		//横幅
		GameObject centerwith = centerlength;
		
		

		// The bottom fallback is rotated 180°; a custom BottomSprite resets the rotation to 0 so
		// that an earlier right-edge rotation does not carry over.
		if (BottomSprite == null) {
			centerwith.GetComponent<SpriteRenderer> ().sprite = centerWith;
			centerwith.transform.localRotation = Quaternion.Euler (0, 0, 180);
		} else {
			centerwith.GetComponent<SpriteRenderer> ().sprite = BottomSprite;
			centerwith.transform.localRotation = Quaternion.Euler (0, 0, 0);
		}

		centerwith.transform.localScale = new Vector3 (1, 1, 1);
		
		int width = (int)((rightTop.transform.localPosition.x - leftTop.transform.localPosition.x) / 0.05f);
		
		Debug.Log("width" + width + "height" + height);
		for (int i = 1; i < width; i++)
		{
			
			GameObject obj = Instantiate(centerwith) as GameObject;
			obj.name = "Center" + i;
			
			
			obj.transform.parent = left.transform;
			obj.transform.localPosition = new Vector3(leftTop.transform.localPosition.x + i * 0.05f, leftBottom.transform.localPosition.y - 0.05f, 0);
		}
	
		if (TopSprite == null) {
			centerwith.GetComponent<SpriteRenderer> ().sprite = centerWith;
			centerwith.transform.localRotation = Quaternion.Euler (0, 0, 0);
		} else {
			// With TopSprite set, the rotation is reset to 0 whatever the bottom branch left.
			centerwith.GetComponent<SpriteRenderer> ().sprite = TopSprite;
			centerwith.transform.localRotation = Quaternion.Euler (0, 0, 0);
		}
		
		
		for (int i = 1; i < width; i++) {
			
			GameObject obj2 = Instantiate(centerwith) as GameObject;
			obj2.name = "Center" + i;
			
			
			obj2.transform.parent = left.transform;
			obj2.transform.localPosition = new Vector3(leftTop.transform.localPosition.x + i * 0.05f, leftTop.transform.localPosition.y, 0);
			
		}
		
		// The interior fill covers every grid point from the leftTop corner: i from 0 to width-1
		// and j from 0 to height-1. A 40 by 20 grid therefore creates 800 objects.
		centerwith.GetComponent<SpriteRenderer>().sprite = CenterSprite;
		
		for (int i = 0; i < width; i++) {
			
			for (int j = 0; j < height; j++) {
				GameObject obj = Instantiate (centerwith) as GameObject;
				obj.transform.parent = left.transform;
				
				obj.name = "Center";
				obj.transform.localPosition = new Vector3 (leftTop.transform.localPosition.x +i*0.05f, leftTop.transform.localPosition.y - j*0.05f,0);
			}
		}
	}

	void setDeviceCode()
    {

    }

}
