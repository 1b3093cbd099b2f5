/*
 * Shows GameManager's overall high score with spaces between groups of three digits, each time the
 * label is enabled.
 */
using System;

[Serializable]
public class LabelOverallHighScoreNumber : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        string text = GameManager.instance.overallHighScore.ToString();
        string str = string.Empty;
        int groupOffset = text.Length % 3;
        for (int i = 0; i < text.Length; i++)
        {
            // With 123456 the offset is 0, so the only space goes before index 3, giving "123
            // 456".
            if (i > 0 && (i - groupOffset) % 3 == 0)
                str += " ";

            str += text[i];
        }

        GetComponent<UnityEngine.GUIText>().text = str;
    }
}
