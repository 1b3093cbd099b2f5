/*
 * Forces every direct child of this object active on each frame, so none of the world-select
 * menu's children can stay hidden.
 */
using System;

[Serializable]
public class MenuChooseWorld : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject staticY8Logo;

    public UnityEngine.GameObject dynamicY8Logo;

    public UnityEngine.GameObject staticMoreGamesCircle;

    public UnityEngine.GameObject dynamicMoreGamesCircle;

    public UnityEngine.GameObject[] moreGamesObjects;

    public virtual void Update()
    {
        for (int i = 0; i < this.transform.childCount; i++) 
            this.transform.GetChild(i).gameObject.active = true;
    }
}
