/*
 * Shows the current world number when the label starts or is re-enabled; a negative world leaves
 * the existing text unchanged.
 */
using System;

[Serializable]
public class LabelWorldName : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        if (StaticVariables.currentWorld < 0) 
            return;

        GetComponent<UnityEngine.GUIText>().text = StaticVariables.currentWorld.ToString();
    }

    public virtual void OnEnable()
    {
        Start();
    }
}
