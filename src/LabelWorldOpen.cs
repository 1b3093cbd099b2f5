/*
 * Shows a world's progress as open levels over total levels, read from PlayerPrefs. When every
 * level is open and the last one has stars, this label and labelWorld turn gold. Start runs again
 * on every enable, so the display follows saved progress whenever the menu returns.
 */
using System;

[Serializable]
public class LabelWorldOpen : UnityEngine.MonoBehaviour
{
    public int worldNumber;

    public UnityEngine.GameObject labelWorld;

    public LabelWorldOpen()
    {
        // -1 marks the world as unset, and Start then does nothing.
        worldNumber = -1;
    }

    public virtual void Start()
    {
        if (worldNumber < 0) return;
        string openLevelsKey = string.Empty;
        openLevelsKey += worldNumber;
        openLevelsKey += "_openLevels";
        int openLevels = UnityEngine.PlayerPrefs.GetInt(openLevelsKey, 1);
        string progressText = string.Empty;
        progressText += openLevels;
        progressText += "/";
        // worldNumber is 1-based: world 2 with 5 of 12 levels open shows "5/12".
        progressText += StaticVariables.levelsPerWorld[worldNumber - 1];
        GetComponent<UnityEngine.GUIText>().text = progressText;
        int stars = 0;
        if (openLevels == (StaticVariables.levelsPerWorld[worldNumber - 1])) 
        {
            string starsKey = string.Empty;
            starsKey += worldNumber;
            starsKey += "-";
            starsKey += openLevels;
            starsKey += "_stars";
            // Only the last level's stars are read, under a key such as "2-12_stars". stars stays
            // 0 when not all levels are open, and that value is what LoadFromIDNET receives.
            stars = UnityEngine.PlayerPrefs.GetInt(starsKey, 0);
            if (stars > 0) 
            {
                GetComponent<UnityEngine.GUIText>().material.color = new UnityEngine.Color(1, 0.85f, 0);
                labelWorld.GetComponent<UnityEngine.GUIText>().material.color = new UnityEngine.Color(1, 0.85f, 0);
            }
            else 
            {
                GetComponent<UnityEngine.GUIText>().material.color = new UnityEngine.Color(1, 1, 1);
                labelWorld.GetComponent<UnityEngine.GUIText>().material.color = new UnityEngine.Color(1, 1, 1);
            }
        }
        this.LoadFromIDNET(openLevels, stars);
    }

    public virtual void LoadFromIDNET(int availableLevels, int stars)
    {
    }

    public virtual void OnEnable()
    {
        Start();
    }
}
