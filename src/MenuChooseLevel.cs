/*
 * Builds the level-select grid for StaticVariables.currentWorld. Start reads saved progress and
 * stars from PlayerPrefs and enables the button and label objects for open levels. For each level
 * in the world, OnGUI draws either a padlock over a button image or the earned stars. Both steps
 * rely on availableLevels and starsPerLevel, which Start fills, and OnEnable reruns Start so the
 * grid reflects progress each time it is shown.
 */
using System;

[Serializable]
public class MenuChooseLevel : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject[] buttonArray;

    public UnityEngine.GameObject[] labelArray;

    public UnityEngine.Texture padlockTexture;

    public UnityEngine.Texture buttonTexture;

    public UnityEngine.Texture starTexture;

    private int buttonNumber;

    private int availableLevels;

    private int[] starsPerLevel;

    private float horizRatio;

    public MenuChooseLevel()
    {
        // Sets 21 slots, laid out as 3 rows of 7; buttonArray and labelArray are indexed up to
        // this count, and starsPerLevel is sized from it.
        buttonNumber = 21;
        availableLevels = 1;
        starsPerLevel = new int[buttonNumber];
    }

    public virtual void Start()
    {
        horizRatio = UnityEngine.Screen.width / StaticVariables.BASE_WIDTH;
        if (StaticVariables.currentWorld < 0)
            return;

        string openLevelsKey = string.Empty;
        openLevelsKey += StaticVariables.currentWorld;
        openLevelsKey += "_openLevels";
        availableLevels = UnityEngine.PlayerPrefs.GetInt(openLevelsKey, 1);
        for (int i = 0; i < buttonNumber; i++) 
        {
            // Slots beyond the world's level count, or past the open levels, are hidden.
            if (i < StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1]) 
            {
                if (i < availableLevels)
                {
                    buttonArray[i].SetActiveRecursively(true);
                    labelArray[i].SetActiveRecursively(true);
                }
                else
                {
                    buttonArray[i].SetActiveRecursively(false);
                    labelArray[i].SetActiveRecursively(false);
                }
            }
            else 
            {
                buttonArray[i].SetActiveRecursively(false);
                labelArray[i].SetActiveRecursively(false);
            }

            string starsKey = string.Empty;
            starsKey += StaticVariables.currentWorld;
            starsKey += "-";
            starsKey += (i + 1);
            starsKey += "_stars";
            starsPerLevel[i] = UnityEngine.PlayerPrefs.GetInt(starsKey, 0);
            // A level with stars unlocks the next slot even when the saved open count is lower.
            // With 1 saved and stars on level 1, availableLevels becomes 2 here, so slot 1 is
            // enabled on the next pass. The value is capped at the world's level count.
            if (starsPerLevel[i] > 0 && availableLevels <= i + 1)
            {
                availableLevels = i + 2;
                if (availableLevels > StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1]) 
                    availableLevels = StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1];
            }
        }
    }

    public virtual void OnEnable()
    {
        Start();
    }

    public virtual void OnGUI()
    {
        if (StaticVariables.currentWorld < 0)
            return;

        for (int i = 0; i < buttonNumber; i++) 
        {
            if (i < StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1]) 
            {
                UnityEngine.Vector2 buttonPosition;
                buttonPosition = new UnityEngine.Vector2();
                // Columns step 0.14 of the width from 0.08, and rows step 0.23 of the height from
                // 0.12. Slot 9 is column 2, row 1, so its centre is at 0.36 of the width and 0.35
                // of the height.
                buttonPosition.x = (0.08f + (0.14f * ((i % 7)))) * UnityEngine.Screen.width;
                buttonPosition.y = (1 - (0.88f - (0.23f * (((i / 7)))))) * UnityEngine.Screen.height;
                if (i >= availableLevels)
                {
                    // A locked slot gets a 116-unit button image with a 57 by 80 padlock centred
                    // on it, both scaled by horizRatio.
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(buttonPosition.x - (58 * horizRatio), buttonPosition.y - (58 * horizRatio), 116 * horizRatio, 116 * horizRatio), buttonTexture);
                    UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(buttonPosition.x - (28 * horizRatio), buttonPosition.y - (40 * horizRatio), 57 * horizRatio, 80 * horizRatio), padlockTexture);
                }
                else 
                {
                    UnityEngine.Vector3 starPosition;
                    starPosition = new UnityEngine.Vector3();
                    for (int j = 0; j < starsPerLevel[i]; j++) 
                    {
                        // Stars sit 40 base units apart and 0.0625 of the height below the slot
                        // centre, so three stars fall at -40, 0 and +40 from it.
                        starPosition.x = buttonPosition.x + (40 * j - 40) / StaticVariables.BASE_WIDTH * UnityEngine.Screen.width;
                        starPosition.y = buttonPosition.y + (0.0625f * UnityEngine.Screen.height);
                        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(starPosition.x - (22 * horizRatio), starPosition.y - (22 * horizRatio), 44 * horizRatio, 44 * horizRatio), starTexture);
                    }
                }
            }
        }
    }
}
