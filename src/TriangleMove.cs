/*
 * Holds four formation paths and lets a GUI button cycle through them. It exposes the current one
 * in path and tells every Girls object to Reset on each change. Each path repeats its first point
 * at the end, so it forms a closed loop.
 */
using UnityEngine;

public class TriangleMove : MonoBehaviour {

    public Vector3[] path;
    private Vector3[][] paths;

    private Vector3[] path01;
    private Vector3[] path02;
    private Vector3[] path03;
    private Vector3[] path04;

    public int num;
    private GameObject[] girls;


	void Start () {

        // 陣形
        // １点目の３角形
        var p8 = new Vector3(3.0f, 3.0f, 0.0f);
        var p9 = new Vector3(3.0f, -3.0f, 0.0f);
        var p10 = new Vector3(-3.0f, 0.0f, 0.0f);

        // Triangle with two corners at x = 3 and its tip at (-3, 0); path02 mirrors it, and path03
        // has its tip at the top.
        path01 = new Vector3[] { p8, p9, p10, p8 };

        // ２点目の３角形
        var p11 = new Vector3(-3.0f, 3.0f, 0.0f);
        var p12 = new Vector3(-3.0f, -3.0f, 0.0f); ;
        var p13 = new Vector3(3.0f, 0.0f, 0.0f); ;

        path02 = new Vector3[] { p11, p12, p13, p11 };

        // ３点目の３角形
        var p14 = new Vector3(-3.0f, -3.0f, 0.0f);
        var p15 = new Vector3(0.0f, 3.0f, 0.0f);
        var p16 = new Vector3(3.0f, -3.0f, 0.0f);

        path03 = new Vector3[] { p14, p15, p16, p14 };


        // ４点目の６角形
        var p17 = new Vector3(0.0f, 3.0f, 0.0f);
        // Six points: two on the y axis at ±3 and four at x = ±2√3 ≈ ±3.46, y = ±√3 ≈ ±1.73.
        var p18 = new Vector3(2.0f * Mathf.Sqrt(3.0f), Mathf.Sqrt(3.0f), 0.0f);
        var p19 = new Vector3(2.0f * Mathf.Sqrt(3.0f), -Mathf.Sqrt(3.0f), 0.0f);
        var p20 = new Vector3(0.0f, -3.0f, 0.0f);
        var p21 = new Vector3(-(2.0f * Mathf.Sqrt(3.0f)), -Mathf.Sqrt(3.0f), 0.0f);
        var p22 = new Vector3(-(2.0f * Mathf.Sqrt(3.0f)), Mathf.Sqrt(3.0f), 0.0f);


        path04 = new Vector3[] { p17, p18, p19, p20, p21, p22,p17};
        // Start shows path01 whatever num holds, until the first button press.
        path = path01;



        // 全体まとめる
        paths = new Vector3[][] { path01, path02 ,path03 ,path04 };

        // Captured once, so only Girls objects present at Start are reset.
        girls = GameObject.FindGameObjectsWithTag("Girls");

}
	
	void Update () {

	}

    void OnGUI()
    {
        if (GUI.Button(new UnityEngine.Rect(400, 0, 200, 50), "CHANGE FORMATION"))
        {
            // 次の番号の陣を受け取る
            num++;
 
            
            // Wraps over the four formations: from num 3 the next press gives 4, which resets to 0
            // and shows path01 again.
            if (num >= 4)
            {
                num = 0;
            }
            path = paths[num];


            // リセット
            foreach (GameObject girl in girls)
            {
                girl.SendMessage("Reset");

            }
        }

    }
}
