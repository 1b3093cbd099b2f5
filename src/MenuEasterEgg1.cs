/*
 * Hides menuToHide and its children whenever this object is enabled.
 */
using System;

[Serializable]
public class MenuEasterEgg1 : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject menuToHide;

    public virtual void OnEnable()
    {
        menuToHide.SetActiveRecursively(false);
    }
}
