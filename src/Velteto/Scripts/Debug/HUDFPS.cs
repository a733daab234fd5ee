using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Sums per-frame FPS scaled by timeScale, then averages it over frames. For example, 30
        // frames of 0.0167 s each give 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            var fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);


            DebugHUD.Log("FPS", format);

            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
