/*
 * When enabled, shows "Level Cleared" or "Level Failed" according to GameManager's gameWin flag.
 */
using System;

[Serializable]
public class LabelAfterGame : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        if (GameManager.instance.gameWin)
            GetComponent<UnityEngine.GUIText>().text = "Level Cleared";
        else
            GetComponent<UnityEngine.GUIText>().text = "Level Failed";
    }
}
