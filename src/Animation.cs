/*
 * Cycles the object's material texture through the first four frames and switches only on frames
 * whose count divides evenly by frameRate.
 */
using UnityEngine;

public class Animation : MonoBehaviour {

    public Texture2D[] frames; 
    int index = 0;
    float framesPerSecond = 10;

    public float frameRate = 10;
    // Use this for initialization
    void Start()
    {
 
    }

    void Update()
    {
        // With frameRate 10 the texture changes on frames 10, 20, 30 and so on.
        if (Time.frameCount % frameRate == 0)
        {
            this.gameObject.renderer.material.mainTexture = frames[index];  
            index++;
            if (index >= 4)
            {
                index = 0;
            }
        }
    }
}
