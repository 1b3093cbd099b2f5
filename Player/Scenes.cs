/*
 * Builds every scene in code from the game's components. All returns MenuMain first, then one
 * entry per level named "world-level", and every level uses the same Level builder. The builders
 * create objects through Obj, Element, Text and Button and wire them into the fields of the
 * manager and menu components. The shared row counter gives each GUI element its own 30-pixel band
 * down the screen and is reset at the start of each builder, so rows restart in each scene. The
 * engine runs a builder while loading, and the objects made there get their first messages only
 * after it returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built in code from the game's classes: MenuMain, then every level "W-L", which all use the same small level.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The next free screen row for a GUI element, so that no two elements of a scene overlap
    /// </summary>
    static int row;

    /// <summary>
    /// The list order gives the scene indices: MenuMain is 0, then 1-1 to 1-12 are 1 to 12 and 2-1
    /// is 13. With the shown five worlds of 12, 15, 18, 18 and 21 levels that makes 84 level
    /// scenes, 85 in all. levelsPerWorld is read from index 0, hence world - 1.
    /// </summary>
    public static List<(string name, Action build)> All()
    {
        List<(string, Action)> scenes = new List<(string, Action)> { ("MenuMain", MenuMain) };
        for (int world = 1; world <= StaticVariables.worldCount; world++)
            for (int level = 1; level <= StaticVariables.levelsPerWorld[world - 1]; level++)
                scenes.Add((world + "-" + level, Level));
        return scenes;
    }

    /// <summary>
    /// Makes a GameObject with the given name under parent, where null leaves it at the root,
    /// active or inactive as asked.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.active = active;
        return go;
    }

    static T Element<T>(string name, Transform parent) where T : GUIElement, new()
    {
        T element = Obj(name, parent).AddComponent<T>();
        // Rows are taken and then counted up, so a scene's first element sits at y 0, the second
        // at y 30 and the fifth at y 120, each 300 by 30 at x 0.
        element.screenRect = new Rect(0, 30 * row++, 300, 30);
        return element;
    }

    static GUIText Text(string name, Transform parent, string text)
    {
        GUIText element = Element<GUIText>(name, parent);
        element.text = text;
        return element;
    }

    /// <summary>
    /// A Button_OLD; one that calls a function carries the IDNET_MenuHelper that receives it
    /// </summary>
    static GameObject Button(string name, Transform parent, GameObject menu = null, string function = null, string parameter = null, string level = null, string url = null, bool texture = false)
    {
        // A texture button gets a GUITexture with no text. Any other button gets a GUIText that
        // shows its own name, and click finds buttons by that name.
        GameObject go = texture ? Element<GUITexture>(name, parent).gameObject : Text(name, parent, name).gameObject;
        Button_OLD button = go.AddComponent<Button_OLD>();
        button.menuToLoad = menu;
        button.functionToCall = function;
        button.functionParameterString = parameter;
        button.levelToLoad = level;
        button.urlToOpen = url;
        // Only buttons given a function get an IDNET_MenuHelper, and it gets the same menu. Play,
        // for example, carries both the worlds menu and the function "Play".
        if (function != null)
            go.AddComponent<IDNET_MenuHelper>().menuToLoad = menu;
        return go;
    }

    /// <summary>
    /// A clip lasts half a second unless given a length. The menu tracks below are 30 seconds, so a
    /// track stops playing after 1800 frames of 1/60 s.
    /// </summary>
    static AudioClip Clip(string name, float length = 0.5f) => new AudioClip { name = name, length = length };

    static void MenuMain()
    {
        // Resetting here starts this scene's GUI layout at the top of the screen.
        row = 0;
        AudioManager audio = Obj("AudioManager").AddComponent<AudioManager>();
        // Music and the button sound each get their own AudioSource on the same object.
        audio.musicClip1 = audio.gameObject.AddComponent<AudioSource>();
        audio.soundButtonSource = audio.gameObject.AddComponent<AudioSource>();
        audio.soundButton = Clip("button");
        audio.soundHit1 = Clip("hit");
        audio.soundBeep = Clip("beep");
        audio.soundStart = Clip("start");
        audio.soundGameOver = Clip("gameover");
        audio.soundWin = Clip("win");
        audio.menuMusicClips = new[] { Clip("Track1", 30), Clip("Track2", 30), Clip("Track3", 30) };

        GameObject main = Obj("MenuMain");
        // Every menu but MenuMain starts inactive, and buttons hold these objects as the menu they
        // load.
        GameObject worlds = Obj("MenuChooseWorld", null, false);
        GameObject levels = Obj("MenuChooseLevel", null, false);
        GameObject login = Obj("MenuLoginOrGuest", null, false);
        GameObject credits = Obj("MenuCredits", null, false);
        GameObject help = Obj("MenuHelp", null, false);

        MenuMain menuMain = main.AddComponent<MenuMain>();
        // Play carries both a menu and a function, so it also gets an IDNET_MenuHelper.
        Button("Play", main.transform, worlds, "Play");
        Button("Login", main.transform, login);
        Button("Settings", main.transform, function: "SettingsMenuChange");
        Button("Fullscreen", main.transform, function: "SwitchFullscreen");
        Button("Credits", main.transform, credits);
        Button("Help", main.transform, help);
        Button("Exit", main.transform, function: "Exit");
        menuMain.congratulationsObject = Text("Congratulations", main.transform, "Congratulations!").gameObject;
        // MenuSettings is an inactive child of MenuMain, so its Music, Sound and Controls entries
        // stay out of the hierarchy until it is activated.
        menuMain.menuSettings = Obj("MenuSettings", main.transform, false);
        Button("Music", menuMain.menuSettings.transform, function: "MusicChange");
        Button("Sound", menuMain.menuSettings.transform, function: "SoundChange");
        // Controls is built directly rather than through Button, so it gets a Button_OLD calling
        // ControlState but no IDNET_MenuHelper. Its two icons are its children.
        ButtonMusicOption controls = Text("Controls", menuMain.menuSettings.transform, "Controls").gameObject.AddComponent<ButtonMusicOption>();
        controls.iconKeyboard = Element<GUITexture>("KeyboardIcon", controls.transform).gameObject;
        controls.iconMouse = Element<GUITexture>("MouseIcon", controls.transform).gameObject;
        controls.gameObject.AddComponent<Button_OLD>().functionToCall = "ControlState";

        worlds.AddComponent<MenuChooseWorld>();
        // Each world gets three objects. For world 2 these are "World2Open", which carries
        // LabelWorldOpen with worldNumber 2, "World2Label", and a texture button "World2" that
        // calls ChooseWorld with the parameter "2" and has the level menu as its menu.
        for (int world = 1; world <= StaticVariables.worldCount; world++)
        {
            LabelWorldOpen open = Text("World" + world + "Open", worlds.transform, string.Empty).gameObject.AddComponent<LabelWorldOpen>();
            open.worldNumber = world;
            open.labelWorld = Text("World" + world + "Label", worlds.transform, "World " + world).gameObject;
            Button("World" + world, worlds.transform, levels, "ChooseWorld", world.ToString(), texture: true);
        }
        Text("PlayerName", worlds.transform, string.Empty).gameObject.AddComponent<LabelPlayerName>();
        Button("Back", worlds.transform, main);

        MenuChooseLevel chooseLevel = levels.AddComponent<MenuChooseLevel>();
        // There are 21 slots, the largest shown levelsPerWorld value. Level n sits at index n - 1,
        // and its button passes "n" as the ChooseLevel parameter.
        chooseLevel.buttonArray = new GameObject[21];
        chooseLevel.labelArray = new GameObject[21];
        for (int level = 1; level <= 21; level++)
        {
            chooseLevel.buttonArray[level - 1] = Button("Level" + level, levels.transform, function: "ChooseLevel", parameter: level.ToString(), texture: true);
            chooseLevel.labelArray[level - 1] = Text("Level" + level + "Label", levels.transform, level.ToString()).gameObject;
        }
        // Textures here carry only a name, and that name is what a drawn texture shows in the
        // printout.
        chooseLevel.padlockTexture = new Texture { name = "padlock" };
        chooseLevel.buttonTexture = new Texture { name = "button" };
        chooseLevel.starTexture = new Texture { name = "star" };
        Text("LabelWorldName", levels.transform, string.Empty).gameObject.AddComponent<LabelWorldName>();
        Button("Back", levels.transform, worlds);

        MenuLoginOrGuest loginOrGuest = login.AddComponent<MenuLoginOrGuest>();
        Button("Login", login.transform, function: "ShowLoginRegisterWindow");
        // Guest opens the worlds menu and also calls LocalSlot.
        Button("Guest", login.transform, worlds, "LocalSlot");
        // The logout button and its label are kept on MenuLoginOrGuest, while the login and back
        // buttons are not.
        loginOrGuest.logoutButton = Button("Logout", login.transform, function: "Logout");
        loginOrGuest.logoutLabel = Text("LogoutLabel", login.transform, "Logout").gameObject;
        Button("Back", login.transform, main);

        credits.AddComponent<MenuCredits>();
        // The logo goes into a static field, so it stays set after MenuMain is unloaded.
        StaticVariables.logoTexture = new Texture { name = "logo" };
        Button("Website", credits.transform, url: "https://example.com/");
        Button("Back", credits.transform, main);

        help.AddComponent<MenuHelp>();
        Text("HelpText", help.transform, "Turn the arena with Left/A/Z and Right/D to keep the balls on the bricks; P or Escape pauses.");
        Button("Back", help.transform, main);

        // MenuManager is given only the main and level menus.
        MenuManager menuManager = Obj("MenuManager").AddComponent<MenuManager>();
        menuManager.menuMain = main;
        menuManager.menuChooseLevel = levels;
    }

    static void Level()
    {
        // Resetting the row lays out the level's GUI from the top again.
        row = 0;
        // The camera, respawn point, emitters and shields are children of the ship, placed by
        // local position. With the ship at (0, 2, -10) and unrotated, the respawn point sits at
        // (0, 2, -9) and the camera at (0, 5, -16).
        GameManager gameManager = Obj("GameManager").AddComponent<GameManager>();
        gameManager.shipObject = Obj("Ship");
        gameManager.shipObject.transform.position = new Vector3(0, 2, -10);
        Transform ship = gameManager.shipObject.transform;
        gameManager.shipMeshGroupObject = Obj("ShipMeshGroup", ship);
        gameManager.shipMeshObject = Obj("ShipMesh", gameManager.shipMeshGroupObject.transform);
        gameManager.cameraObject = Obj("Camera", ship).AddComponent<Camera>();
        gameManager.cameraObject.transform.localPosition = new Vector3(0, 3, -6);
        gameManager.ballRespawnObject = Obj("RespawnPoint", ship);
        gameManager.ballRespawnObject.transform.localPosition = new Vector3(0, 0, 1);
        gameManager.leftJetEmitter = Obj("LeftJet", ship).AddComponent<ParticleEmitter>();
        gameManager.rightJetEmitter = Obj("RightJet", ship).AddComponent<ParticleEmitter>();
        gameManager.insideParticleEmitter = Obj("InsideParticles", ship).AddComponent<ParticleEmitter>();
        gameManager.bulletTimeEmitter = Obj("BulletTimeParticles", ship).AddComponent<ParticleEmitter>();
        gameManager.leftShieldObject = Obj("LeftShield", ship);
        gameManager.rightShieldObject = Obj("RightShield", ship);

        gameManager.centerPointObject = Obj("CenterPoint");
        // Six bricks sit under CenterPoint at x = 2 * brick - 7, which gives -5, -3, -1, 1, 3 and
        // 5. Each Brick's Start adds to bricksLeft and bricksCount, so a level starts with six of
        // each.
        for (int brick = 1; brick <= 6; brick++)
            Obj("Brick" + brick, gameManager.centerPointObject.transform).AddComponent<Brick>().transform.localPosition = new Vector3(2 * brick - 7, 2, 0);

        // Prefab takes the ball and its subtree out of the scene list before components are added.
        // It therefore gets no messages, and Find, click and show never see it.
        gameManager.ballPrefab = Engine.Prefab(Obj("Ball"));
        gameManager.ballPrefab.AddComponent<Ball>();
        gameManager.ballPrefab.AddComponent<Rigidbody>();
        gameManager.ballPrefab.AddComponent<Renderer>();
        // The array has one slot per BONUSES value, indexed by its integer, so FIRE_BALL is 0 and
        // SHIP_SHIELD is 6. Each prefab is named after its value, such as "GIANT_BALL".
        gameManager.bonusesPrefabs = new GameObject[7];
        foreach (BONUSES bonus in Enum.GetValues(typeof(BONUSES)))
        {
            GameObject prefab = gameManager.bonusesPrefabs[(int)bonus] = Engine.Prefab(Obj(bonus.ToString()));
            prefab.AddComponent<Bonus>();
            prefab.AddComponent<Rigidbody>();
        }
        gameManager.scorePointTextPrefab = Engine.Prefab(Obj("ScorePointText"));
        gameManager.scorePointTextPrefab.AddComponent<ScorePointText>();
        gameManager.scorePointTextPrefab.AddComponent<TextMesh>();
        gameManager.scorePointTextPrefab.AddComponent<Renderer>();

        // Balls start at speed 8 and BallHelper.Service caps them at 20; the speed bonus sets 14
        // and its end returns them to 8.
        gameManager.ballMaxSpeed = 20;
        gameManager.ballStartSpeed = 8;
        gameManager.shipSpeed = 120;
        gameManager.cameraLocalMinY = 1;
        gameManager.cameraDeviationSpeed = 4;
        gameManager.cameraDeviationBackSpeed = 2;
        gameManager.cameraDeviationMax = 2;
        gameManager.shipMeshRotationMultiplier = 360;
        gameManager.bonusSpeed = 3;
        // Every bonus lasts 10 seconds. A bonus timer starts at 0.1 and grows by deltaTime, so at
        // 1/60 s per frame one ends after about (10 - 0.1) * 60 = 594 frames.
        gameManager.bonusFireBallDuration = gameManager.bonusGiantBallDuration = gameManager.bonusTeslaBallDuration = gameManager.bonusSpeedBallDuration = 10;
        gameManager.bonusShipSizeDuration = gameManager.bonusShipBulletTimeDuration = gameManager.bonusShipShieldDuration = 10;
        gameManager.bonusGiantBallSize = 2;
        gameManager.bonusSpeedSpeed = 14;
        gameManager.bonusShipSizeSize = 1.5f;

        GameObject hud = gameManager.menuGamePlayHUD = Obj("MenuGamePlayHUD");
        MenuGamePlayHUD menuHud = hud.AddComponent<MenuGamePlayHUD>();
        // The Stars group starts inactive, so all four star elements are out of the hierarchy
        // until it is switched on.
        Transform stars = Obj("Stars", hud.transform, false).transform;
        menuHud.star1 = Element<GUITexture>("Star1", stars).gameObject;
        menuHud.star2 = Element<GUITexture>("Star2", stars).gameObject;
        menuHud.starBlack2 = Element<GUITexture>("StarBlack2", stars).gameObject;
        menuHud.starBlack3 = Element<GUITexture>("StarBlack3", stars).gameObject;
        // The countdown label starts empty.
        gameManager.labelCountdown = Text("Countdown", hud.transform, string.Empty);
        Text("FPS", hud.transform, string.Empty).gameObject.AddComponent<FPSDisplayer>();

        // The pause menu starts inactive. Its buttons load by level name through levelToLoad
        // instead of switching menus.
        GameObject pause = gameManager.menuPause = Obj("MenuPause", null, false);
        Text("LabelPause", pause.transform, string.Empty).gameObject.AddComponent<LabelPause>();
        Button("Restart", pause.transform, level: "RESTART");
        Button("Menu", pause.transform, level: "MenuMain");

        GameObject afterGame = gameManager.menuAfterGame = Obj("MenuAfterGame", null, false);
        // MenuLoading is an inactive root of its own, reached only through
        // menuAfterGame.menuLoading.
        GameObject loading = Obj("MenuLoading", null, false);
        Text("Loading", loading.transform, "Loading...");
        // MenuEnd sits on the inactive MenuAfterGame root, and MenuAfterGame on its child
        // AfterGame.
        MenuEnd menuEnd = afterGame.AddComponent<MenuEnd>();
        MenuAfterGame menuAfterGame = Obj("AfterGame", afterGame.transform).AddComponent<MenuAfterGame>();
        menuAfterGame.starTexture = new Texture { name = "star" };
        menuAfterGame.menuLoading = loading;
        Text("LabelAfterGame", afterGame.transform, string.Empty).gameObject.AddComponent<LabelAfterGame>();
        Text("LabelLevelName", afterGame.transform, string.Empty).gameObject.AddComponent<LabelLevelName>();
        Text("LabelScore", afterGame.transform, string.Empty).gameObject.AddComponent<LabelScoreNumber>();
        Text("LabelHighScore", afterGame.transform, string.Empty).gameObject.AddComponent<LabelHighScoreNumber>();
        Text("LabelOverallHighScore", afterGame.transform, string.Empty).gameObject.AddComponent<LabelOverallHighScoreNumber>();
        Text("LabelAch", afterGame.transform, string.Empty).gameObject.AddComponent<LabelAch>();
        Button("AchOff", afterGame.transform, function: "AchOff");
        Button("Restart", afterGame.transform, level: "RESTART");
        Button("Menu", afterGame.transform, level: "MenuMain");
        // The four achievement popups are active themselves but sit under an inactive root, so
        // they are out of the hierarchy until MenuAfterGame is shown.
        menuEnd.achPopup1 = Obj("AchPopup1", afterGame.transform);
        menuEnd.achPopup2 = Obj("AchPopup2", afterGame.transform);
        menuEnd.achPopup3 = Obj("AchPopup3", afterGame.transform);
        menuEnd.achPopup4 = Obj("AchPopup4", afterGame.transform);

        // The easter-egg menu starts inactive and is given the HUD as the menu it hides.
        gameManager.menuEasterEgg1 = Obj("MenuEasterEgg1", null, false);
        gameManager.menuEasterEgg1.AddComponent<MenuEasterEgg1>().menuToHide = hud;
    }
}
