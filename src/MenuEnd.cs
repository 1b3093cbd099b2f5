/*
 * Keeps the end menu's direct children active every frame, except the four achievement popups,
 * which are forced inactive on the same pass.
 */
using System;

[Serializable]
public class MenuEnd : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject[] submitScoreObjects;

    public UnityEngine.GameObject[] scoreDoneLabels;

    public UnityEngine.GameObject staticMoreGamesCircle;

    public UnityEngine.GameObject dynamicMoreGamesCircle;

    public UnityEngine.GameObject[] moreGamesObjects;

    public UnityEngine.GameObject achPopup1;

    public UnityEngine.GameObject achPopup2;

    public UnityEngine.GameObject achPopup3;

    public UnityEngine.GameObject achPopup4;

    [NonSerialized]
    public bool sub;

    public MenuEnd()
    {
        sub = true;
    }

    public virtual void Update()
    {
        for (int i = 0; i < this.transform.childCount; i++) 
        {
            this.transform.GetChild(i).gameObject.active = true;
            // A popup is deactivated right after being activated in the same pass, so it is hidden
            // at the end of every frame.
            if (this.transform.GetChild(i).gameObject == achPopup1 || this.transform.GetChild(i).gameObject == achPopup2 || this.transform.GetChild(i).gameObject == achPopup3 || this.transform.GetChild(i).gameObject == achPopup4)
                this.transform.GetChild(i).gameObject.active = false;
        }
    }

    public virtual void OnGUI()
    {
    }
}
