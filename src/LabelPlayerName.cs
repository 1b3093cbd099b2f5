/*
 * Clears the label's text every frame, so it always shows nothing.
 */
using System;

[Serializable]
public class LabelPlayerName : UnityEngine.MonoBehaviour
{
    public virtual void Update()
    {
        GetComponent<UnityEngine.GUIText>().text = string.Empty;
    }
}
