/*
 * Holds the menu actions that buttons call by name: switching menus, choosing a world and a level,
 * toggling fullscreen, music, sound and the settings panel, and quitting. World and level choices
 * are stored in StaticVariables, and choosing a level loads the scene named from both.
 */
using System;

[Serializable]
public class IDNET_MenuHelper : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject menuToLoadWhenLogged;

    public UnityEngine.GameObject menuToLoad;

    public virtual void ShowLoginRegisterWindow()
    {
    }

    public virtual void SubmitScore()
    {
    }

    public virtual void ShowHighScoresWindow()
    {
    }

    public virtual void ShowAchivementsWindow()
    {
    }

    public virtual void OpenY8Link(string from)
    {
    }

    public virtual void OpenIDNETLink()
    {
    }

    public virtual void SwitchFullscreen()
    {
        // With any resolutions listed, going fullscreen uses the last listed one with its refresh
        // rate, and leaving fullscreen returns to a 960 by 600 window; with none listed only the
        // fullscreen flag is toggled.
        if (UnityEngine.Screen.resolutions.Length > 0)
        {
            if (UnityEngine.Screen.fullScreen == false)
                UnityEngine.Screen.SetResolution(UnityEngine.Screen.resolutions[UnityEngine.Screen.resolutions.Length - 1].width, UnityEngine.Screen.resolutions[UnityEngine.Screen.resolutions.Length - 1].height, !UnityEngine.Screen.fullScreen, UnityEngine.Screen.resolutions[UnityEngine.Screen.resolutions.Length - 1].refreshRate);
            else
                UnityEngine.Screen.SetResolution(960, 600, !UnityEngine.Screen.fullScreen);
        }
        else
        {
            UnityEngine.Screen.fullScreen = !UnityEngine.Screen.fullScreen;
        }
    }

    public virtual void Play()
    {
        if (menuToLoad)
        {
            this.transform.root.gameObject.SetActiveRecursively(false);
            menuToLoad.SetActiveRecursively(true);
        }

        // LocalSlot repeats the same menu swap and also sets AudioManager.onlineSlot to 0.
        LocalSlot();
    }

    public virtual void ChooseWorld(string world)
    {
        StaticVariables.currentWorld = int.Parse(world);
    }

    public virtual void ChooseLevel(string level)
    {
        // int.Parse throws on non-numeric text. The scene name uses the raw string, so world 2
        // with level "5" loads scene "2-5".
        StaticVariables.currentLevel = int.Parse(level);
        UnityEngine.Application.LoadLevel(StaticVariables.currentWorld + "-" + level);
    }

    public virtual void MusicChange()
    {
        // Passes true when the flag is 0, requesting the opposite of the current music state;
        // SoundChange does the same for sound.
        AudioManager.instance.SetMusicState(AudioManager.musicEnabled == 0);
    }

    public virtual void SoundChange()
    {
        AudioManager.instance.SetSoundState(AudioManager.soundEnabled == 0);
    }

    public virtual void SettingsMenuChange()
    {
        // MenuMain reads this flag every frame to show or hide its settings menu.
        AudioManager.instance.showSettingsMenu = !AudioManager.instance.showSettingsMenu;
    }

    public virtual void OnlineSlot()
    {
    }

    public virtual void LocalSlot()
    {
        AudioManager.instance.onlineSlot = 0;
        if (menuToLoad)
        {
            this.transform.root.gameObject.SetActiveRecursively(false);
            menuToLoad.SetActiveRecursively(true);
        }
    }

    public virtual void Logout()
    {
    }

    public virtual void AchOff()
    {
        GameManager.instance.showAchPopup = false;
    }

    public virtual void Exit()
    {
        UnityEngine.Application.Quit();
    }
}
