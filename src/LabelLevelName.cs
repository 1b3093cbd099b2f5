/*
 * Shows the loaded scene's name each time the label is enabled.
 */
using System;

[Serializable]
public class LabelLevelName : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        GetComponent<UnityEngine.GUIText>().text = UnityEngine.Application.loadedLevelName;
    }
}
