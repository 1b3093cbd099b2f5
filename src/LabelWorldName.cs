using System;

[Serializable]
public class LabelWorldName : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        // A negative world means none has been selected; the label then keeps its previous text.
        if (StaticVariables.currentWorld < 0) 
            return;

        string worldName = string.Empty;
        worldName = Boo.Lang.Runtime.RuntimeServices.op_Addition(worldName, (object) StaticVariables.currentWorld);
        GetComponent<UnityEngine.GUIText>().text = worldName;
    }

    public virtual void OnEnable()
    {
        Start();
    }
}
