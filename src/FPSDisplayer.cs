/*
 * Shows frames per second on the attached GUIText, refreshed about every half second.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(GUIText))]
[Serializable]
public class FPSDisplayer : MonoBehaviour
{
    private float updatePeriod;
    private float nextUpdate;
    private float frames;
    private float fps;
    
    public FPSDisplayer()
    {
        updatePeriod = 0.5f;
    }
    
    public virtual void Update()
    {
        frames += 1;
        if (!(Time.time < nextUpdate))
        {
            // Divides by the period plus any overshoot past nextUpdate. For example, 30 frames
            // with a 0.1 s overshoot give 30 / 0.6 = 50.
            fps = Mathf.Round(frames / (updatePeriod + (Time.time - nextUpdate)));
            this.GetComponent<GUIText>().text = "FPS: " + fps;
            nextUpdate = Time.time + updatePeriod;
            frames = 0;
        }
    }
}
