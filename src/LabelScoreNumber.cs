/*
 * Shows GameManager's current score with spaces between groups of three digits, each time the
 * label is enabled.
 */
using System;

[Serializable]
public class LabelScoreNumber : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        string text = GameManager.instance.score.ToString();
        string str = string.Empty;
        int groupOffset = text.Length % 3;
        for (int i = 0; i < text.Length; i++)
        {
            // With 12345 the offset is 2, so the single space goes before index 2, giving "12
            // 345".
            if (i > 0 && (i - groupOffset) % 3 == 0) 
                str += " ";

            str += text[i];
        }

        GetComponent<UnityEngine.GUIText>().text = str;
    }
}
