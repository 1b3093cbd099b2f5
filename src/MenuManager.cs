/*
 * When enabled while StaticVariables holds a world and a level both above 0, opens the level
 * chooser in place of the main menu; IDNET_MenuHelper's ChooseWorld and ChooseLevel set those
 * values.
 */
using System;

[Serializable]
public class MenuManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject menuMain;

    public UnityEngine.GameObject menuChooseLevel;

    public virtual void OnEnable()
    {
        if (StaticVariables.currentWorld > 0 && StaticVariables.currentLevel > 0)
        {
            menuMain.SetActiveRecursively(false);
            menuChooseLevel.SetActiveRecursively(true);
        }
    }

    public virtual void OnDisable()
    {
    }
}
