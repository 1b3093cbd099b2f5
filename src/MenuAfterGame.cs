/*
 * Drives the end-of-level screen. Once GameManager's keyNextTimer passes 1.2, Escape, Space,
 * Return or any arrow key continues. OnGUI draws one star per remaining ball unless the
 * achievement popup is showing.
 */
using System;

[Serializable]
public class MenuAfterGame : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture starTexture;

    public UnityEngine.GameObject menuLoading;

    private float horizRatio;

    public virtual void Update()
    {
        horizRatio = UnityEngine.Screen.width / StaticVariables.BASE_WIDTH;
        if (GameManager.instance.keyNextTimer <= 1.2f)
            return;

        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightArrow) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftArrow) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.UpArrow) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.DownArrow) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Return))
        {
            // A win hides the parent menu, shows the loading menu and asks GameManager for the
            // next level; a loss reloads the current scene. Both paths reset timeScale to 1 first.
            if (GameManager.instance.gameWin)
            {
                UnityEngine.Time.timeScale = 1;
                this.transform.parent.gameObject.SetActiveRecursively(false);
                menuLoading.SetActiveRecursively(true);
                GameManager.instance.LoadNextLevel();
            }
            else
            {
                UnityEngine.Time.timeScale = 1;
                UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
            }
        }
    }

    public virtual void OnGUI()
    {
        if (GameManager.instance.showAchPopup)
            return;

        UnityEngine.Vector3 position;
        position = new UnityEngine.Vector3();
        for (int i = 0; i < GameManager.instance.ballsLeft; i++) 
        {
            // Stars are spaced 40 base-width units apart from x = 440, scaled to the screen, on a
            // fixed row at 0.5078125 of the height. Each star is 44 units square and centred on
            // its point.
            position.x = (440 + 40 * i) / StaticVariables.BASE_WIDTH * UnityEngine.Screen.width;
            position.y = 0.5078125f * UnityEngine.Screen.height;
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(position.x - (22 * horizRatio), position.y - (22 * horizRatio), 44 * horizRatio, 44 * horizRatio), starTexture);
        }
    }
}
