/*
 * Shows GameManager's high score with spaces between groups of three digits, set each time the
 * label is enabled.
 */
using System;

[Serializable]
public class LabelHighScoreNumber : UnityEngine.MonoBehaviour
{
    public virtual void OnEnable()
    {
        string text = GameManager.instance.highScore.ToString();
        string str = string.Empty;
        // groupOffset is the size of the leading group: for 1234567 it is 1, so spaces go before
        // indexes 1 and 4, giving "1 234 567".
        int groupOffset = text.Length % 3;
        for (int i = 0; i < text.Length; i++)
        {
            if (i > 0 && (i - groupOffset) % 3 == 0) 
                str += " ";

            str += text[i];
        }

        GetComponent<UnityEngine.GUIText>().text = str;
    }
}
