/*
 * Alternates the label between "Pause" and the scene name, one second each, on a two-second cycle
 * restarted at every enable.
 */
using System;

[Serializable]
public class LabelPause : UnityEngine.MonoBehaviour
{
    private float textTimer;

    private float prevTime;

    public virtual void OnEnable()
    {
        prevTime = UnityEngine.Time.realtimeSinceStartup;
        textTimer = 0;
    }

    public virtual void Update()
    {
        // Real time since startup ignores Time.timeScale, so the cycle keeps running even when the
        // time scale is 0.
        textTimer += UnityEngine.Time.realtimeSinceStartup - prevTime;
        prevTime = UnityEngine.Time.realtimeSinceStartup;
        if (textTimer > 2f)
            textTimer = 0;

        if (textTimer < 1f)
            GetComponent<UnityEngine.GUIText>().text = "Pause";
        else
            GetComponent<UnityEngine.GUIText>().text = UnityEngine.Application.loadedLevelName;
    }
}
