/*
 * Counts frames in Update and, each time more than updateInterval seconds of real time have
 * passed, divides the count by the elapsed time. OnGUI draws the latest result. Real time is used,
 * so timeScale does not affect it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSShowSet : MonoBehaviour {

    public float updateInterval = 0.5f;
    private double lastInterval;
    private int frames = 0;
    private float fps;

	// Use this for initialization
	void Start () {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
	}
	
	// Update is called once per frame
	void Update () {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Example: 31 frames over 0.52 s gives 59.62.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
	}

    void OnGUI()
    {
        GUI.Label(new Rect(100, 100, 200, 200), "FPS:" + fps.ToString("f2"));
    }
}
