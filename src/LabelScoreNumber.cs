using System;

[Serializable]
public class LabelScoreNumber : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Digit grouping as in the high score label: 1000 has offset 1 and gives "1 000".
    /// </summary>
    public virtual void OnEnable()
    {
        string text = GameManager.instance.score.ToString();
        string str = string.Empty;
        int groupOffset = UnityScript.Lang.Extensions.get_length(text) % 3;
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(text); i++)
        {
            if (i > 0 && (i - groupOffset) % 3 == 0) 
                str = Boo.Lang.Runtime.RuntimeServices.op_Addition(str, " ");

            str = Boo.Lang.Runtime.RuntimeServices.op_Addition(str, (object) text[i]);
        }

        GetComponent<UnityEngine.GUIText>().text = str;
    }
}
