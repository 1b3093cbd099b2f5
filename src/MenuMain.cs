/*
 * Runs the main menu. Start checks saved progress across worlds 1 to 5 and awards achievements
 * once all five are complete. Update frees and shows the cursor, activates all children, and
 * applies the congratulations and settings visibility.
 */
using System;

[Serializable]
public class MenuMain : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject staticY8Logo;

    public UnityEngine.GameObject dynamicY8Logo;

    public UnityEngine.GameObject staticMoreGamesCircle;

    public UnityEngine.GameObject dynamicMoreGamesCircle;

    public UnityEngine.GameObject[] moreGamesObjects;

    public UnityEngine.GameObject menuSettings;

    public UnityEngine.GameObject logoObject1;

    public UnityEngine.GameObject logoObject2;

    public UnityEngine.GameObject congratulationsObject;

    [NonSerialized]
    public bool showContratulations;

    public virtual void Start()
    {
        showContratulations = false;
        int completedWorlds = 0;
        int imperfectLevels = 0;
        // A world counts as complete when its saved open count reaches its level count. Only
        // complete worlds have their levels' stars checked, and each level under 3 stars counts as
        // imperfect.
        for (int i = 1; i <= 5; i++) 
        {
            string openLevelsKey = string.Empty;
            openLevelsKey += i;
            openLevelsKey += "_openLevels";
            int openLevels = UnityEngine.PlayerPrefs.GetInt(openLevelsKey, 1);
            if (openLevels >= StaticVariables.levelsPerWorld[i - 1])
            {
                completedWorlds++;
                for (int j = 1; j <= openLevels; j++) 
                {
                    string starsKey = string.Empty;
                    starsKey += i;
                    starsKey += "-";
                    starsKey += j;
                    starsKey += "_stars";
                    if (UnityEngine.PlayerPrefs.GetInt(starsKey, 0) < 3) 
                        imperfectLevels++;
                }
            }
        }

        // All five worlds complete sets ACH_WINNER, and ACH_LEGEND too when every checked level
        // has 3 stars. A single level with 2 stars leaves imperfectLevels at 1 and withholds
        // ACH_LEGEND.
        if (completedWorlds >= 5)
        {
            showContratulations = true;
            StaticVariables.SetAchievement("ACH_WINNER");
            if (imperfectLevels == 0) 
                StaticVariables.SetAchievement("ACH_LEGEND");
        }
        else 
        {
            showContratulations = false;
        }
    }

    public virtual void Update()
    {
        UnityEngine.Cursor.lockState = UnityEngine.CursorLockMode.None;
        UnityEngine.Cursor.visible = true;
        for (int i = 0; i < this.transform.childCount; i++) 
        {
            this.transform.GetChild(i).gameObject.active = true;
            if (this.transform.GetChild(i).gameObject == logoObject1 || this.transform.GetChild(i).gameObject == logoObject2)
                this.transform.GetChild(i).gameObject.active = true;
        }

        // These run after the loop, so its blanket activation cannot leave the congratulations or
        // settings object showing. The settings flag is flipped by
        // IDNET_MenuHelper.SettingsMenuChange.
        congratulationsObject.SetActiveRecursively(showContratulations);
        menuSettings.SetActiveRecursively(AudioManager.instance.showSettingsMenu);
    }

    public virtual void OnGUI()
    {
    }
}
