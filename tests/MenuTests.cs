/*
 * Tests that drive the menus through scripted clicks and frame steps, then check the loaded scene,
 * which objects are shown, the music state, PlayerPrefs keys and the side effects Engine records
 * (sounds, opened URLs, quit, drawn textures). The first test asserts the main menu with no setup
 * of its own. Tests seed progress through "<world>_openLevels" and "<world>-<level>_stars" keys
 * before opening a menu, and NewRun relaunches so that stored settings and achievement flags can
 * be checked across launches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void Launch_ShowsTheMainMenuAndPlaysTheNextTrackWhenOneEnds()
    {
        Assert.Equal("MenuMain", Application.loadedLevelName);
        Assert.True(Shown("Play") && Shown("Exit"));
        Assert.True(AudioManager.currentMusic.isPlaying);
        Assert.Equal("Track1", AudioManager.currentMusic.clip.name);

        // Steps 1860 frames; the music must still be playing and the menu music index must have
        // moved from 0 to 1.
        player.Frames(31 * 60);

        Assert.True(AudioManager.currentMusic.isPlaying);
        Assert.Equal(1, AudioManager.instance.menuMusicIndex);
    }

    [Fact]
    public void MenuButtons_SwitchMenusToggleSettingsAndFullscreenOpenUrlsAndQuit()
    {
        Do("click Settings");
        Assert.True(Shown("MenuSettings"));
        Assert.Contains("button", Engine.sounds);
        Do("click Settings");
        Assert.False(Shown("MenuSettings"));

        Do("click Fullscreen");
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);
        Do("click Fullscreen");
        Assert.False(Screen.fullScreen);
        // Leaving fullscreen must restore the 960 by 600 window size, not keep the 1920 width.
        Assert.Equal((960, 600), (Screen.width, Screen.height));

        // Credits replaces the main menu, which is why Play is hidden, and Website must record
        // exactly one URL.
        Do("click Credits", "click Website");
        Assert.False(Shown("Play"));
        Assert.Equal(new[] { "https://example.com/" }, Engine.urls);
        Do("click Back", "click Help");
        Assert.True(Shown("HelpText"));
        // Guest skips login and goes straight to world selection, so World1 is shown and the login
        // menu is hidden.
        Do("click Back", "click Login", "click Guest");
        Assert.True(Shown("World1"));
        Assert.False(Shown("MenuLoginOrGuest"));
        Do("click Back", "click Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MenuButtons_PressDraggedOffTheButtonDoesNothing()
    {
        Rect play = Obj("Play").GetComponent<GUIText>().screenRect;
        // Presses one pixel inside the Play rectangle's corner, then releases at -100,-100,
        // outside it; a release off the button must give no click sound and no menu change.
        Input.mousePosition = new Vector3(play.x + 1, play.y + 1, 0);
        Input.SetMouseButton(true);
        player.Frames(1);
        Input.mousePosition = new Vector3(-100, -100, 0);
        Input.SetMouseButton(false);
        player.Frames(2);

        Assert.True(Shown("Play"));
        Assert.Empty(Engine.sounds);
    }

    [Fact]
    public void Settings_ControlsFlipTheIconsMusicAndSoundSwitchOffAndOnAndAreKeptForTheNextLaunch()
    {
        Do("click Settings");
        Assert.True(Obj("KeyboardIcon").GetComponent<GUITexture>().enabled);
        Assert.False(Obj("MouseIcon").GetComponent<GUITexture>().enabled);
        Do("click Controls");
        Assert.False(Obj("KeyboardIcon").GetComponent<GUITexture>().enabled);
        Assert.True(Obj("MouseIcon").GetComponent<GUITexture>().enabled);
        // Expects mouse control to read 0 even though one Controls click shows the mouse icon.
        Assert.Equal(0, AudioManager.mouseControlEnabled);
        Do("click Settings", "click Settings");
        Assert.True(Obj("KeyboardIcon").GetComponent<GUITexture>().enabled);

        // The 120 frames give the music time to stop after it is switched off.
        Do("click Music", "frames 120");
        Assert.False(AudioManager.currentMusic.isPlaying);
        Do("click Music");
        Assert.True(AudioManager.currentMusic.isPlaying);

        Do("click Sound");
        // Clears the sounds first so the Sound click's own sound is not counted; with sound off,
        // the Music click must add none.
        Engine.sounds.Clear();
        Do("click Music");
        Assert.Empty(Engine.sounds);

        // After a relaunch, music off and sound off must both still hold.
        NewRun();
        Assert.False(AudioManager.currentMusic.isPlaying);
        Assert.Equal(0, AudioManager.soundEnabled);
    }

    [Fact]
    public void WorldSelection_ShowsOpenLevelsAndOpensLevelSelectionOfTheWorld()
    {
        PlayerPrefs.SetInt("2_openLevels", 7);
        Do("click Play");
        // With no key set, world 1 shows one open level out of 12; the seeded 7 shows as "7/15".
        Assert.Equal("1/12", Text("World1Open"));
        Assert.Equal("7/15", Text("World2Open"));

        Do("click World2");
        Assert.Equal(2, StaticVariables.currentWorld);
        Assert.False(Shown("MenuChooseWorld"));
        Assert.Equal("2", Text("LabelWorldName"));
    }

    [Fact]
    public void WorldSelection_GoldOnlyWhenEveryLevelIsOpenAndTheLastHasAStar()
    {
        PlayerPrefs.SetInt("1_openLevels", 12);
        PlayerPrefs.SetInt("1-12_stars", 1);
        PlayerPrefs.SetInt("2_openLevels", 15);
        PlayerPrefs.SetInt("3_openLevels", 17);
        PlayerPrefs.SetInt("3-17_stars", 1);
        Do("click Play");

        // Only world 1 is gold: 12 of 12 open with a star on 1-12. World 2 has all 15 open but no
        // star on 2-15. World 3's 17 open levels with a star on 3-17 must still not count.
        Color gold = new Color(1, 0.85f, 0);
        Assert.Equal(gold, Obj("World1Open").GetComponent<GUIText>().material.color);
        Assert.Equal(gold, Obj("World1Label").GetComponent<GUIText>().material.color);
        Assert.NotEqual(gold, Obj("World2Open").GetComponent<GUIText>().material.color);
        Assert.NotEqual(gold, Obj("World3Open").GetComponent<GUIText>().material.color);
    }

    [Fact]
    public void LevelSelection_ShowsOpenLevelsPadlocksAndStarsAndLoadsTheLevel()
    {
        PlayerPrefs.SetInt("1_openLevels", 2);
        PlayerPrefs.SetInt("1-1_stars", 2);
        Do("click Play", "click World1");

        Assert.True(Shown("Level1") && Shown("Level2"));
        Assert.False(Shown("Level3") || Shown("Level13"));
        // World 1 has 12 levels, so 2 open leaves 10 padlocks, and level 13 must not exist. The 2
        // stars are those stored for 1-1.
        Assert.Equal(10, Drawn("padlock"));
        Assert.Equal(2, Drawn("star"));

        Do("click Level2");
        Assert.Equal("1-2", Application.loadedLevelName);
        Assert.Equal(2, StaticVariables.currentLevel);
    }

    [Fact]
    public void LevelSelection_StarredLevelOpensTheNextInTheDrawing()
    {
        // No open-levels key is set, but the star on 2-1 opens level 2, leaving 13 padlocks out of
        // 15.
        PlayerPrefs.SetInt("2-1_stars", 1);
        Do("click Play", "click World2");

        Assert.True(Shown("Level2"));
        Assert.Equal(13, Drawn("padlock"));
    }

    [Fact]
    public void MainMenu_CongratulatesWhenEveryLevelIsOpenAndUnlocksWinnerAndLegend()
    {
        OpenEveryLevel(3);
        NewRun();

        Assert.True(Shown("Congratulations"));
        // 4 | 16 is 20: with three stars everywhere, both bit flags are set.
        Assert.Equal(4 | 16, PlayerPrefs.GetInt("achivementsUnlockedBitFlag", 0));
    }

    [Fact]
    public void MainMenu_LegendNeedsThreeStarsOnEveryLevelAndCongratulationsEveryWorld()
    {
        OpenEveryLevel(3);
        // A single level with only 2 stars keeps flag 16 unset; flag 4 is still set.
        PlayerPrefs.SetInt("3-5_stars", 2);
        NewRun();
        Assert.Equal(4, PlayerPrefs.GetInt("achivementsUnlockedBitFlag", 0));

        PlayerPrefs.SetInt("achivementsUnlockedBitFlag", 0);
        // With world 5 at 20 open levels, neither the congratulations nor any flag is expected.
        PlayerPrefs.SetInt("5_openLevels", 20);
        NewRun();
        Assert.False(Shown("Congratulations"));
        Assert.Equal(0, PlayerPrefs.GetInt("achivementsUnlockedBitFlag", 0));
    }

    static void OpenEveryLevel(int stars)
    {
        for (int world = 1; world <= 5; world++)
        {
            // levelsPerWorld is zero-based, so world n reads entry n - 1.
            PlayerPrefs.SetInt(world + "_openLevels", StaticVariables.levelsPerWorld[world - 1]);
            for (int level = 1; level <= StaticVariables.levelsPerWorld[world - 1]; level++)
                PlayerPrefs.SetInt(world + "-" + level + "_stars", stars);
        }
    }

    [Fact]
    public void Menus_HoldTheirChildrenOnAndCreditsDrawTheLogoOnlyWhenSet()
    {
        Do("click Play");
        // Hiding World3 and writing into PlayerName are both expected to be undone after one
        // frame.
        Obj("World3").active = false;
        Obj("PlayerName").GetComponent<GUIText>().text = "someone";
        Do("frames 1");
        Assert.True(Shown("World3"));
        Assert.Equal(string.Empty, Text("PlayerName"));

        Do("click Back", "click Login");
        Assert.True(Shown("Guest"));
        Assert.False(Shown("Logout") || Shown("LogoutLabel"));

        Do("click Back", "click Credits");
        Assert.Equal(1, Drawn("logo"));
        StaticVariables.logoTexture = null;
        Do("frames 1");
        // Once the logo texture is null, the credits menu must draw nothing at all.
        Assert.Empty(Engine.drawn);

        Do("click Back");
        Play(1, 1);
        // With no balls left, the game ends within two frames and shows the score and after-game
        // menus without achievement popups.
        Game.ballsLeft = 0;
        Do("frames 2");
        Assert.True(Shown("LabelScore") && Shown("AfterGame"));
        Assert.False(Shown("AchPopup1") || Shown("AchPopup4"));
    }

    [Fact]
    public void PortalCallsStayEmpty()
    {
        // Do returns the text the commands produced; repeated login clicks must produce none, open
        // no URL and leave the online slot at -1.
        string output = Do("click Login", "click Login", "frames 10");
        Assert.Equal(string.Empty, output);
        Assert.True(Shown("MenuLoginOrGuest"));
        Assert.Empty(Engine.urls);
        Assert.Equal(-1, AudioManager.instance.onlineSlot);

        Do("click Back");
        Play(1, 1, 600);
        Assert.False(Shown("MenuEasterEgg1"));
    }
}
