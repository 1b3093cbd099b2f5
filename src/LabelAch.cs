/*
 * Mirrors GameManager's unlocked-achievement string into the GUIText every frame, and once
 * immediately on enable.
 */
using System;

[Serializable]
public class LabelAch : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        Update();
    }

    public virtual void Update()
    {
        GetComponent<UnityEngine.GUIText>().text = GameManager.instance.unlockedAchStr;
    }
}
