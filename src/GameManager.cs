using UnityEngine;
using System;

/// <summary>
/// Manager of the level's game
/// </summary>
[System.Serializable]
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Reference to the instance of the GameManager
    /// </summary>
    [System.NonSerialized]
    public static GameManager instance;
    
    #region GAME_VARIABLES

    /// <summary>
    /// The score
    /// </summary>
    [System.NonSerialized]
    public UInt64 score = 0;

    /// <summary>
    /// The high score
    /// </summary>
    [System.NonSerialized]
    public UInt64 highScore = 0;

    /// <summary>
    /// The overall high score (the sum of the high score of the levels)
    /// </summary>
    [System.NonSerialized]
    public UInt64 overallHighScore = 0;

    /// <summary>
    /// If this new score is a new high score
    /// </summary>
    [System.NonSerialized]
    public bool newHighScore;
    [System.NonSerialized]
    public UInt64 scoreCumulation;
    [System.NonSerialized]
    public UInt64 scoreCumulationTotal;
    float scoreTimer = 0;
    Vector3 lastBrickPosition;

    /// <summary>
    /// The number of balls left
    /// </summary>
    [System.NonSerialized]
    public int ballsLeft = 3;

    /// <summary>
    /// How many bricks are left
    /// </summary>
    [System.NonSerialized]
    public int bricksLeft = 0;

    /// <summary>
    /// How many bricks the level has
    /// </summary>
    [System.NonSerialized]
    public int bricksCount = 0;

    #region CACHED_VARIABLES

    /// <summary>
    /// Cached transform of the ship
    /// </summary>
    [System.NonSerialized]
    public Transform shipTransform;
    
    /// <summary>
    /// Cached transform of the center point
    /// </summary>
    [System.NonSerialized]
    public Transform centerPointTransform;
    
    /// <summary>
    /// Cached transform of the camera
    /// </summary>
    [System.NonSerialized]
    public Transform cameraTransform;
    
    /// <summary>
    /// Cached transform of the ship's mesh
    /// </summary>
    [System.NonSerialized]
    public Transform shipMeshTransform;
    
    /// <summary>
    /// Cached transform of the ship's mesh group
    /// </summary>
    [System.NonSerialized]
    public Transform shipMeshGroupTransform;

    #endregion//CACHED_VARIABLES

    /// <summary>
    /// The balls size
    /// </summary>
    [System.NonSerialized]
    public int BALLS_SIZE = 2;

    /// <summary>
    /// The balls pool.
    /// </summary>
    [System.NonSerialized]
    public BallHelper[] balls;
    [System.NonSerialized]
    public int currentBall;

    public GameObject ballPrefab;
    public GameObject[] bonusesPrefabs;

    /// <summary>
    /// The bonuses pool
    /// </summary>
    [System.NonSerialized]
    public BonusHelper[] bonuses;
    /// <summary>
    /// If the level is currently in bullet time
    /// </summary>
    [System.NonSerialized]
    public bool bulletTime;
    
    /// <summary>
    /// The number of stars won in the level, from 0 to 3
    /// </summary>
    [System.NonSerialized]
    public int highStars;

    /// <summary>
    /// The score point texts pool
    /// </summary>
    [System.NonSerialized]
    public GameObject[] scorePointTexts;

    /// <summary>
    /// The score point texts pool size
    /// </summary>
    [System.NonSerialized]
    public int SPT_SIZE = 20;

    /// <summary>
    /// The current index of the score point texts pool
    /// </summary>
    [System.NonSerialized]
    public int currentSPT;

    /// <summary>
    /// if the player won the level or not
    /// </summary>
    [System.NonSerialized]
    public bool gameWin;
    [System.NonSerialized]
    public float endTimer;
    [System.NonSerialized]
    public int easterEgg1;
    [System.NonSerialized]
    public float easterEgg1Timer;
    [System.NonSerialized]
    public string unlockedAchStr = string.Empty;
    [System.NonSerialized]
    public bool showAchPopup = false;

    /// <summary>
    /// timer to avoid clicking lurking buttons after changing menu pages
    /// </summary>
    [System.NonSerialized]
    public float keyNextTimer;
    /// <summary>
    /// achievements unlock flags stored as an integer
    /// </summary>
    [System.NonSerialized]
    public int achivementsUnlockedBitFlag = 0;

    /// <summary>
    /// how many levels the player has won+1
    /// </summary>
    [System.NonSerialized]
    public int finishedLevels;

    [System.NonSerialized]
    public int bonusCount = 0;
    [System.NonSerialized]
    public float timer = 0;
    [System.NonSerialized]
    public int bounceShipCount = 0;
    [System.NonSerialized]
    public float ballMaxHeight = 0;
    #endregion//GAME_VARIABLES

    #region START_VARIABLES

    /// <summary>
    /// the Y cordinate of the ship at the beginnig of the level, needed to calculate camera zoom
    /// </summary>
    private float shipStartY;

    /// <summary>
    /// the Local Y cordinate of the camera at the beginnig of the level, needed to calculate camera zoom
    /// </summary>
    private float cameraLocalStartY;

    /// <summary>
    /// the Local Z cordinate of the camera at the beginnig of the level
    /// </summary>
    private float cameraLocalStartZ;

    /// <summary>
    /// the 3D distance beetween the ship and the central point of the level (roughly the ray of the level) used to calculate when a ball has exited from the level
    /// </summary>
    private float ballLostDistance;

    /// <summary>
    /// private version of publicRotationDelta
    /// </summary>
    private float cameraRotationDelta;
    
    /// <summary>
    /// similar to a property, but it is a variable (for performance), it is number beetween -1 and 1, needed by the camera's deviation
    /// </summary>
    [System.NonSerialized]
    public float publicRotationDelta;
    
    /// <summary>
    /// ½ of the screen width, in pixels
    /// </summary>
    private float halfScreen;
    
    /// <summary>
    /// the inverse of the of ½ of the screen width, in pixels (for performance)
    /// </summary>
    private float inverseHalfScreen;

    #endregion//START_VARIABLES
    /// <summary>
    /// the timer used for the starting countdown
    /// </summary>
    [System.NonSerialized]
    public float startTimer;

    #region KEYBOARD_CONTOLLER_VARIABLES
    
    /// <summary>
    /// Keyboard controller: acceleration ramp - left
    /// </summary>
    public float leftKeyTimer;
    
    /// <summary>
    /// Keyboard controller: acceleration ramp - right
    /// </summary>
    public float rightKeyTimer;
    
    /// <summary>
    /// Keyboard controller: previous state of the horizontal axes, required for a smooth control (especially on Windows), needed when using joystick
    /// </summary>
    private float prevHorizontal;
    
    #endregion

    public GameObject menuAfterGame;
    public GameObject menuPause;
    public GameObject menuGamePlayHUD;

    public GUIText labelCountdown;
    public Texture nicknameBG;

    public GameObject menuEasterEgg1;

    public void Awake()
    {
        // The first GameManager wins; a later one still runs but does not replace the static
        // instance.
        if (!instance) //only one instance of the script can exist
        instance = this;

        // Computed once in Awake, so changing the screen width later leaves the mouse mapping
        // stale.
        halfScreen = (Screen.width / 2f); //½ of the screen width, in pixels
        inverseHalfScreen = 1f / halfScreen; //the inverse of the of ½ of the screen width, in pixels (for performance) prevents divisions at each frame
        
        if (StaticVariables.currentWorld < 1) //failsafe for debugging...
            StaticVariables.currentWorld = 1;
        
        if (StaticVariables.currentLevel < 1)
            StaticVariables.currentLevel = 1;
        
        bricksLeft = 0;
        bricksCount = 0;

        //cache the components of the ship, center point, camera, ship mesh and ship mesh group
        CacheVariables();
        
        //remember the starting point of some game objects, and the distance of the ball at the respown point
        shipStartY = shipTransform.position.y;
        cameraLocalStartY = cameraTransform.localPosition.y;
        cameraLocalStartZ = cameraTransform.localPosition.z;

        cameraRotationDelta = 0;

        //used to calculate when a ball has exited from the level
        ballLostDistance = Vector3.Distance(centerPointTransform.position, shipTransform.position) + 5;

        // Only the yaw is zeroed, so each level starts unrotated while keeping its tilt.
        centerPointTransform.eulerAngles = new Vector3(centerPointTransform.eulerAngles.x, 0, centerPointTransform.eulerAngles.z); //the world rotation of the level is resetted so that it starts from rotation (0,0,0)

        PrepareBalls(); //create the ball pool
        PrepareBonuses(); //create the bonuses pool
        PrepareScorePointTexts(); //create the score point texts pool

        RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f, 1f); //change the color of the ambient light

        bulletTime = false; //the bullet time is disabled at the begginning
        // Time is restored here because the previous scene may have left timeScale at 0.
        Time.timeScale = 1.0f; //the time is not stopped at the beggining
        bonusCount = 0;
        bounceShipCount = 0;
        ballMaxHeight = 0;
    }

    public void Start()
    {
        score = 0; //score is reset to 0, needed if the level is restarted
        
        startTimer = 0; //needed if the level is restarted
        timer = 0; //needed if the level is restarted
        
        // The ship is placed high up at y = 20 so StartService can fly it down during the
        // countdown.
        shipTransform.position = new Vector3(shipTransform.position.x, 20, shipTransform.position.z); //teleport the ship out of the screen so that it will play a nice introduction flight
        unlockedAchStr = string.Empty;
        // false: the saved values replace whatever is in memory.
        LoadPrefs(false);
    }

    public void Update()
    {
        timer += Time.deltaTime;
        // Unscaled time is used so this timer keeps running while timeScale is 0.
        keyNextTimer += Time.unscaledDeltaTime;
        
        // The cursor is free only while time is stopped, on pause or the end menus, and locked
        // during play unless mouse control steers by its position.
        if (Time.timeScale == 0f)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

        }
        else
        {
            Cursor.lockState = AudioManager.mouseControlEnabled != 0 ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = false;

        }

        if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) && !menuAfterGame.active)
        {
            bool pause = !menuPause.active;
            menuPause.SetActiveRecursively(pause);
            menuGamePlayHUD.SetActiveRecursively(!pause);
            Time.timeScale = pause ? 0 : 1;
        }
        
        if (Time.timeScale == 0f)
            return; //if the game is paused will not process the rest of the method, assumption is made that every method that needs to be processed while the game is paused is placed before this line

        // endTimer grows to 0.8 s after the last brick breaks, so the win screen appears only
        // after that delay.
        if (bricksLeft <= 0 && endTimer < 0.8f)
            endTimer += Time.deltaTime;

        // The tesla bonus is forced on near the end: with more than 12 bricks once 6 or fewer are
        // left, otherwise at half. For example, 10 bricks triggers it at 5 left.
        if ((bricksCount > 12 && bricksLeft <= 6) || (bricksCount <= 12 && (bricksLeft / ((float)bricksCount)) <= 0.5f))
        {
            // The bonus is only activated when its timer is below 0.1; the timer is then pinned to
            // 0.1 every frame, which keeps the bonus alive without re-triggering it.
            if (instance.bonuses[(int)BONUSES.TESLA_BALL].timer < 0.1f)
                instance.bonuses[(int)BONUSES.TESLA_BALL].BonusTeslaBall(true);
            instance.bonuses[(int)BONUSES.TESLA_BALL].timer = 0.1f;
        }
        
        // The loss check comes before the win check, so a frame where both hold counts as a loss.
        if (ballsLeft <= 0) //the player has lost
        {
            AudioManager.instance.PlaySound(AudioManager.instance.soundGameOver);

            gameWin = false;
            menuAfterGame.SetActiveRecursively(true); //display the end game menu (lose)
            menuGamePlayHUD.SetActiveRecursively(false); //hide the hud
            Time.timeScale = 0; //stop the timer
            keyNextTimer = 0;
        }
        else if (bricksLeft <= 0 && endTimer >= 0.8f) //the player has won
        {
            AudioManager.instance.PlaySound(AudioManager.instance.soundWin);
            
            if (score > highScore) //check if the new score is a new hige score, displays a "NEW HIGH SCORE" image in the end game menu
            {
                // The overall score is the sum of per-level bests, so this level's old best is
                // swapped out for the new one. For example, 5000 - 1200 + 1800 = 5600.
                overallHighScore = overallHighScore - highScore + score; //update the overall high score
                highScore = score; //update the high score
                newHighScore = true;
            }
            else
                newHighScore = false;

            // Stars are the balls left at the win, kept only if they beat the saved count.
            if (ballsLeft > highStars) //check if the player obtained more stars in this try, the stars are how many ball HEALTH the player has at the end of the level
                highStars = ballsLeft;
            
            // Achievements and the next-level unlock are settled before SavePrefs, so
            // finishedLevels and the flags are saved together with the score.
            AchHelper();
            UnlockNextLevel();
            SavePrefs(); //save the prefs: needed for high score, high stars, and achievements

            gameWin = true;
            menuAfterGame.SetActiveRecursively(true); //display the end game menu (win)
            menuGamePlayHUD.SetActiveRecursively(false); //hide the hud
            Time.timeScale = 0; //stop the timer
            keyNextTimer = 0;
        }
        
        // Checked again because the win and loss branches above set timeScale to 0 in this same
        // frame.
        if (Time.timeScale == 0f)
            return; //if the game is paused will not process the rest of the method, assumption is made that every method that needs to be processed while the game is paused is placed before this line
        
        //execute the main routines of the game
        StartService();//the initial start animation
        TouchService();//routines that manage the player control
        BallsService();//routines that manage the balls
        BonusesService();//routines that manage the bonuses
        ScorePointsService();//routines that manage the score point texts
        
        //calculate the camera zoom
        cameraTransform.localPosition = new Vector3(cameraTransform.localPosition.x, cameraLocalStartY - ((shipTransform.position.y - shipStartY) / 10), cameraTransform.localPosition.z);
        // The camera drops a tenth of the ship's climb, but never below cameraLocalMinY.
        if (cameraTransform.localPosition.y < cameraLocalMinY)
            cameraTransform.localPosition = new Vector3(cameraTransform.localPosition.x, cameraLocalMinY, cameraTransform.localPosition.z);
        
        //calculate the camera deviation
        CameraDeviationService();

        //easter egg 1
        easterEgg1Timer += Time.deltaTime;
        // The easterEgg1 counter is cleared every 0.6 s, so whatever increments it has to happen
        // within that window.
        if (easterEgg1Timer >= 0.6f)
        {
            easterEgg1Timer = 0;
            easterEgg1 = 0;
        }
    }

    /// <summary>
    /// Method which is called at the end of the game to unlock/edit achievement counters
    /// </summary>
    public void AchHelper()
    {
        if (score >= 100000)
            StaticVariables.SetAchievement("ACH_SCORE");
        
        if (timer < 30f)
            StaticVariables.SetAchievement("ACH_TIME");
        
        if (finishedLevels >= 84)
            StaticVariables.SetAchievement("ACH_WINNER");
        
        if (ballMaxHeight >= 35f)
            StaticVariables.SetAchievement("ACH_CLIMBER");
    }
    
    public void UnlockAchievement(string name, string key, int flagBit)
    {
        achivementsUnlockedBitFlag |= flagBit;
        unlockedAchStr = name;
        showAchPopup = true;
    }

    public void ShowScorePoint(string str, Vector3 position, Color color)
    {
        // This is a ring buffer over SPT_SIZE texts, so the oldest text is reused. It starts at -1
        // so the first call uses slot 0.
        currentSPT++;
        if (currentSPT >= SPT_SIZE)
            currentSPT = 0;
    
        scorePointTexts[currentSPT].GetComponent<TextMesh>().text = str;
        scorePointTexts[currentSPT].transform.position = position;
        scorePointTexts[currentSPT].GetComponent<Renderer>().material.color = color;
        scorePointTexts[currentSPT].active = true;
    }
    public void AddScore(Vector3 brickPosition)
    {
        lastBrickPosition = brickPosition;
        // The chain of consecutive bricks grows by 100 per brick: 100, 200 and so on. It stops
        // growing once it passes 1600, capping at 1700 per brick, and it is zeroed again on ball
        // respawn.
        if (scoreCumulation == 0)
            scoreCumulation = 100;
        else if (scoreCumulation <= 1600)
            scoreCumulation += 100;

        scoreCumulationTotal += scoreCumulation;
        score += scoreCumulation;
        // A scoreTimer of 0 means idle; 0.01 arms ScorePointsService to show the batched total.
        if (scoreTimer == 0)
            scoreTimer = 0.01f;
    }
    public void ScorePointsService()
    {
        if (scoreTimer >= 0.01f)
        {
            scoreTimer += Time.deltaTime;
            // Points from bricks broken close together are shown as one floating text after 0.33
            // s, gold at 1000 or more, at the last brick's position.
            if (scoreTimer >= 0.33f && scoreCumulationTotal > 0)
            {
                scoreTimer = 0;
                if (scoreCumulationTotal >= 1000)
                    ShowScorePoint(scoreCumulationTotal.ToString(), lastBrickPosition, new Color(1.0f, 0.85f, 0));
                else
                    ShowScorePoint(scoreCumulationTotal.ToString(), lastBrickPosition, new Color(1.0f, 1.0f, 1.0f));
                scoreCumulationTotal = 0;
            }
        }
    }

    public void UnlockNextLevel()
    {
        int nextWorld = StaticVariables.currentWorld;
        int nextLevel;
        
        // When the last level of a world is beaten, the next world's level 1 is unlocked.
        // levelsPerWorld is indexed from 0 while worlds are numbered from 1.
        if (StaticVariables.currentLevel == StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1])
        {
            nextWorld++;
            nextLevel = 1;
        }
        else
            nextLevel = StaticVariables.currentLevel + 1;
        
        string prefStr = string.Empty;
        prefStr += nextWorld;
        prefStr += "_openLevels";
        
        // The unlocked-level count per world defaults to 1, so level 1 of every world is always
        // open.
        int oldOpenLevels = PlayerPrefs.GetInt(prefStr, 1);
        
        // finishedLevels grows only when a new level is opened, so replaying an already beaten
        // level does not count.
        if (oldOpenLevels < nextLevel)
        { //the next level has been open to the player!
            PlayerPrefs.SetInt(prefStr, nextLevel);
            finishedLevels++;
            SavePrefs();
        }
        PlayerPrefs.Save();
    }

    public void SavePrefs()
    {
        SavePrefs(true);
    }

    public void SavePrefs(bool sendOnline)
    {
        // The high score is stored as a string because PlayerPrefs has no 64-bit integer type.
        PlayerPrefs.SetString(Application.loadedLevelName + "_highScore", highScore.ToString());  //save high score

        string prefStr;

        prefStr = string.Empty;
        prefStr += StaticVariables.currentWorld;
        prefStr += "-";
        prefStr += StaticVariables.currentLevel;
        prefStr += "_stars";
        // The stars key is "world-level_stars", while the high score key uses the scene name.
        PlayerPrefs.SetInt(prefStr, highStars); //save high stars (for level)

        PlayerPrefs.SetString("_OverallHighScore", overallHighScore.ToString()); //save overall high score

        PlayerPrefs.SetInt("finishedLevels", finishedLevels); //save how many level has been won

        PlayerPrefs.SetInt("achivementsUnlockedBitFlag", achivementsUnlockedBitFlag);//save achievements unlock flag

        PlayerPrefs.Save();
    }

    public void LoadPrefs(bool onlyHigher)
    {
        // The in-memory values are kept so that, with onlyHigher, the larger of memory and disk
        // wins for each field.
        UInt64 tmpHighScore = highScore;
        
        string highScoreValue = PlayerPrefs.GetString(Application.loadedLevelName + "_highScore");
        
        // A missing key reads as an empty string and means a score of 0. A stored value that does
        // not parse as UInt64 makes Parse throw.
        if (highScoreValue != string.Empty)
            highScore = UInt64.Parse(highScoreValue);
        else
            highScore = 0;

        int tmpHighStars = highStars;
        
        string prefStr;
        
        prefStr = string.Empty;
        prefStr += StaticVariables.currentWorld;
        prefStr += "-";
        prefStr += StaticVariables.currentLevel;
        prefStr += "_stars";
        highStars = PlayerPrefs.GetInt(prefStr, 0);

        UInt64 tmpOverallHighScore = overallHighScore;
        
        string overallHighScoreValue = PlayerPrefs.GetString("_OverallHighScore");
        
        if (overallHighScoreValue != string.Empty)
            overallHighScore = UInt64.Parse(overallHighScoreValue);
        else
            overallHighScore = 0;

        int tmpFinishedLevels = finishedLevels;
        
        finishedLevels = PlayerPrefs.GetInt("finishedLevels", 0);

        achivementsUnlockedBitFlag = PlayerPrefs.GetInt("achivementsUnlockedBitFlag", 0);
        
        // The achievement flags are not merged; the stored value always replaces the in-memory
        // one.
        if (onlyHigher)
        { //only pick higher scores respect to previous scores
            if (tmpHighScore > highScore)
                highScore = tmpHighScore;
            if (tmpHighStars > highStars)
                highStars = tmpHighStars;
            if (tmpOverallHighScore > overallHighScore)
                overallHighScore = tmpOverallHighScore;
            if (tmpFinishedLevels > finishedLevels)
                finishedLevels = tmpFinishedLevels;
            
            SavePrefs(true); //save the preferences back
        }
    }

    public void LoadNextLevel()
    {
        int nextWorld = StaticVariables.currentWorld;
        int nextLevel;
        
        if (StaticVariables.currentLevel == StaticVariables.levelsPerWorld[StaticVariables.currentWorld - 1])
        {
            nextWorld++;
            nextLevel = 1;
        }
        else
            nextLevel = StaticVariables.currentLevel + 1;
        
        // After the last world, the player goes back to the main menu with time restored, because
        // the end menu left timeScale at 0.
        if (nextWorld > StaticVariables.worldCount)
        {
            //game completed end, redirect to main menu
            Time.timeScale = 1.0f;
            Application.LoadLevel("MenuMain");
        }
        else
        {
            //redirect to the next level
            string prefScene = string.Empty;
            prefScene += nextWorld;
            prefScene += "-";
            prefScene += nextLevel;
            
            StaticVariables.currentWorld = nextWorld;
            StaticVariables.currentLevel = nextLevel;
            Application.LoadLevel(prefScene);
        }
    }

    /// <summary>
    /// Cache the components of the ship, center point, camera, ship mesh and ship mesh group
    /// </summary>
    private void CacheVariables()
    {
        shipTransform = shipObject.transform;
        centerPointTransform = centerPointObject.transform;
        cameraTransform = cameraObject.transform;
        shipMeshTransform = shipMeshObject.transform;
        shipMeshGroupTransform = shipMeshGroupObject.transform;
    }

    /// <summary>
    /// Rotates the level and the ship
    /// </summary>
    private void TouchService()
    {
        // Holding a key ramps the speed from 0.3 by 1.3 per second, reaching the 1.0 cap after
        // about 0.54 s.
        float startKeyRotation = 0.3f; //when the player: presses left key: start to rotate the level with a 0.3 level rotation speed, when the player keeps holding the left key the level will accelerate
        float touchScreenRotationMultiplier = 1.0f;//final multiplier for the speed
        float keyRotationMultiply = 1.3f;//the speed multiplier of the acceleration
        float rotRight = 0, rotLeft = 0;

        if (AudioManager.mouseControlEnabled != 0)
        {
            // A 100-pixel square in the top-left corner is a dead zone, so moving the mouse to the
            // UI there does not spin the arena.
            if (Input.mousePosition.x < 100 && Input.mousePosition.y > Screen.height - 100)
            {
                //mouse over the top left corner: no rotation
            }
            else
            { //mouse control
                if (Input.mousePosition.x < halfScreen)
                {
                    // Mouse speed grows linearly with the distance from the screen centre: 0 at
                    // the centre, 1 at the edge. For example, a 1920-wide screen with x = 480
                    // gives 0.5.
                    rotLeft = ((1f - (Input.mousePosition.x * inverseHalfScreen)));
                    if (rotLeft > touchScreenRotationMultiplier)
                        rotLeft = touchScreenRotationMultiplier;
                }
                else
                { //rotate to the right, mouse is on the right of the displayed screen
                    rotRight = ((((Input.mousePosition.x * inverseHalfScreen)) - 1f));
                    if (rotRight > touchScreenRotationMultiplier)
                        rotRight = touchScreenRotationMultiplier;
                }
            }
        }
        else
        { //keyboard controll
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.Z))
                leftKeyTimer = Time.time;
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
                rightKeyTimer = Time.time;
            
            rotRight = 0;
            rotLeft = 0;
            
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.Z))
            {
                rotLeft = (startKeyRotation + ((Time.time - leftKeyTimer) * keyRotationMultiply));
                if (rotLeft > 1f)
                    rotLeft = 1f;
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                rotRight = (startKeyRotation + ((Time.time - rightKeyTimer) * keyRotationMultiply));
                if (rotRight > 1f)
                    rotRight = 1f;
            }

            if (rotRight == 0 && rotLeft == 0)
            {
                // For joysticks, the ramp start is stamped only when the axis leaves zero, and the
                // ramp is capped by how far the stick is tilted.
                if (prevHorizontal == 0)
                { //patch needed to support joysticks correctly: joystick input is the only object that won't pass from 0 to a limit, is has to change gradually because of wrong inputs happening in other controll methods
                    if (Input.GetAxis("Horizontal") < 0)
                        leftKeyTimer = Time.time;
                    if (Input.GetAxis("Horizontal") > 0)
                        rightKeyTimer = Time.time;
                }
                prevHorizontal = Input.GetAxis("Horizontal");

                if (Input.GetAxis("Horizontal") < 0) //rotate left
                {
                    rotLeft = (startKeyRotation + ((Time.time - leftKeyTimer) * keyRotationMultiply));
                    if (rotLeft > 1f * Mathf.Abs(Input.GetAxis("Horizontal")))
                        rotLeft = 1f * Mathf.Abs(Input.GetAxis("Horizontal"));
                }
                else if (Input.GetAxis("Horizontal") > 0)
                {
                    rotRight = (startKeyRotation + ((Time.time - rightKeyTimer) * keyRotationMultiply));
                    if (rotRight > 1f * Mathf.Abs(Input.GetAxis("Horizontal")))
                        rotRight = 1f * Mathf.Abs(Input.GetAxis("Horizontal"));
                }
                
            }
        }

        cameraRotationDelta = (rotRight - rotLeft);
        if (cameraRotationDelta > 1f) //safety patch: maximum rotation speed is 1f
            cameraRotationDelta = 1f;
        if (cameraRotationDelta < -1f)//safety patch: maximum rotation speed is -1f
            cameraRotationDelta = -1f;
        
        publicRotationDelta = cameraRotationDelta;
        
        if (bulletTime)
        {
            // In bullet time, faster turning slows time further, down to a minimum of 0.2.
            Time.timeScale = 1f - Mathf.Abs(cameraRotationDelta);
            if (Time.timeScale < 0.2f)
                Time.timeScale = 0.2f;
        }
        
        // The speed is squared for finer control near zero. Multiplying by 1/timeScale undoes the
        // bullet-time slowdown, so the arena turns at the same real-time rate.
        if (rotLeft != 0)
            centerPointTransform.Rotate(new Vector3(0, rotLeft * rotLeft * shipSpeed * Time.deltaTime * (1/Time.timeScale), 0));
        if (rotRight != 0)
            centerPointTransform.Rotate(new Vector3(0, -(rotRight * rotRight) * shipSpeed * Time.deltaTime * (1/Time.timeScale), 0));

        
        if (rotLeft != 0 || rotRight != 0)
            shipMeshTransform.Rotate(new Vector3(shipMeshRotationMultiplier * Mathf.Abs(cameraRotationDelta) * Time.deltaTime * (1/Time.timeScale),0, 0));
        
        if (cameraRotationDelta > 0)
        {
            leftJetEmitter.emit = true;
            // The jet on the side opposite the turn fires, with its particle life growing with
            // turn speed and ship scale.
            leftJetEmitter.maxEnergy = (0.5f + cameraRotationDelta * 0.7f) * shipMeshGroupTransform.localScale.y;
            rightJetEmitter.emit = false;
        }
        else if (cameraRotationDelta < 0)
        {
            leftJetEmitter.emit = false;
            rightJetEmitter.emit = true;
            rightJetEmitter.maxEnergy = (0.5f - cameraRotationDelta * 0.7f) * shipMeshGroupTransform.localScale.y;
        }
        else
        {
            leftJetEmitter.emit = false;
            rightJetEmitter.emit = false;
        }
    }

    /// <summary>
    /// Camera deviation
    /// </summary>
    private void CameraDeviationService()
    {
        float currentCameraDeviationSpeed;

        // Turns below 0.8 are treated as zero for the camera, so small steering does not sway the
        // view. This only changes the private copy; publicRotationDelta keeps the raw value.
        if (cameraRotationDelta != 0 && Mathf.Abs(cameraRotationDelta) < 0.8f)
            cameraRotationDelta = 0; //needed because when the manimum rotation/deviation is 0.8 otherwise little side deviations are annoying for rotating
        
        if (cameraRotationDelta == 0)
            currentCameraDeviationSpeed = cameraDeviationBackSpeed;
        else
            currentCameraDeviationSpeed = cameraDeviationSpeed;
        
        //calculate camera deviation:
        if (cameraTransform.localPosition.x < (-cameraRotationDelta * cameraDeviationMax))
        {
            // When returning to centre, x snaps to exactly 0 and the method returns, so the camera
            // does not jitter around 0.
            if (cameraRotationDelta == 0)
                if (cameraTransform.localPosition.x < 0)
                    if (cameraTransform.localPosition.x + (currentCameraDeviationSpeed * Time.deltaTime) >= 0)
                    {
                        cameraTransform.localPosition = new Vector3(0, cameraTransform.localPosition.y, cameraTransform.localPosition.z);
                        return;
                    }
            
            cameraTransform.localPosition = new Vector3(cameraTransform.localPosition.x + (currentCameraDeviationSpeed * Time.deltaTime), cameraTransform.localPosition.y, cameraTransform.localPosition.z);
            
            if (cameraTransform.localPosition.x > (-cameraRotationDelta * cameraDeviationMax))
                cameraTransform.localPosition = new Vector3((-cameraRotationDelta * cameraDeviationMax), cameraTransform.localPosition.y, cameraTransform.localPosition.z);
        }
        else if (cameraTransform.localPosition.x > (-cameraRotationDelta * cameraDeviationMax))
        {
            if (cameraRotationDelta == 0)
                if (cameraTransform.localPosition.x > 0)
                    if (cameraTransform.localPosition.x - (currentCameraDeviationSpeed * Time.deltaTime) < 0)
                    {
                        cameraTransform.localPosition = new Vector3(0, cameraTransform.localPosition.y, cameraTransform.localPosition.z);
                        return;
                    }
            
            cameraTransform.localPosition = new Vector3(cameraTransform.localPosition.x - (currentCameraDeviationSpeed * Time.deltaTime), cameraTransform.localPosition.y, cameraTransform.localPosition.z);
            
            if (cameraTransform.localPosition.x < (-cameraRotationDelta * cameraDeviationMax))
                cameraTransform.localPosition = new Vector3((-cameraRotationDelta * cameraDeviationMax), cameraTransform.localPosition.y, cameraTransform.localPosition.z);
        }
    }

    /// <summary>
    /// Manages the ball respown and the collision betweet the ship and the ball
    /// </summary>
    private void BallsService()
    {
        timeCounter += Time.deltaTime;//time counter used only to calculate if a balls has exited from the level, needed for performance
        for (int i = 0; i < BALLS_SIZE; i++)
        {
            if (balls[i].gameObject.active)
                if (balls[i].transform.position.y > ballMaxHeight)
                    ballMaxHeight = balls[i].transform.position.y;
            
            balls[i].Service();
            
            // The ship follows the height of every active ball that is not deactivating; with two
            // balls, the higher loop index wins because it writes last.
            if (balls[i].gameObject.active && balls[i].deactivationTimer == 0)
            { //ship attract balls
                shipTransform.position = new Vector3(shipTransform.position.x, balls[i].transform.position.y, shipTransform.position.z);
                // The ship is never lowered below its start height plus 0.1, the same floor the
                // intro uses.
                if (shipTransform.position.y < (shipStartY + 0.1f))
                    shipTransform.position = new Vector3(shipTransform.position.x, (shipStartY + 0.1f), shipTransform.position.z);
            }
            
            // Lost-ball checks run once per second rather than every frame; timeCounter is reset
            // only after the whole loop, so every ball is tested in the same frame.
            if (timeCounter >= 1f)
                if (balls[i].gameObject.active && balls[i].deactivationTimer == 0)
                { //respown balls
                    // A ball counts as lost when its horizontal distance from the centre reaches
                    // ballLostDistance, or when it falls below y = -1.
                    if (Vector2.Distance(new Vector2(centerPointTransform.position.x, centerPointTransform.position.z), new Vector2(balls[i].transform.position.x, balls[i].transform.position.z)) < ballLostDistance
                        && balls[i].transform.position.y >= -1.0f)
                        continue;
                    
                    balls[i].BeginDeactivation();
                    
                    ballsLeft--;
                    // A new ball is launched only while lives remain and, going by the name, no
                    // other ball is still counted by BallHelper.counter, so multi-ball play loses
                    // a life per ball without refilling.
                    if (ballsLeft > 0 && BallHelper.counter == 0)
                    {
                        BallRespawn();
                        menuGamePlayHUD.GetComponent<MenuGamePlayHUD>().timer = 0.1f;
                    }
                }
        }
        if (timeCounter >= 1f)
            timeCounter = 0;
    }


    /// <summary>
    /// Creates the balls pool
    /// </summary>
    private void PrepareBalls()
    {
        // This starts at -1 so the first BallRespawn uses ball 0. BallRespawn cycles through the
        // pool, reusing the oldest ball.
        currentBall = -1;
        
        balls = new BallHelper[BALLS_SIZE];
        BallHelper.counter = 0;
        
        for (int i = 0; i < BALLS_SIZE; i++)
        {
            balls[i] = new BallHelper();
            balls[i].gameObject = (GameObject)Instantiate(this.ballPrefab, this.ballRespawnObject.transform.position, this.ballRespawnObject.transform.rotation);
            balls[i].gameObject.name = this.ballPrefab.name;
            balls[i].gameObject.SetActiveRecursively(false);
            balls[i].transform = balls[i].gameObject.transform;
            balls[i].rigidbody = balls[i].gameObject.GetComponent<Rigidbody>();
            balls[i].ballComponent = balls[i].gameObject.GetComponent<Ball>();
        }
    }
    
    /// <summary>
    /// Respawns a ball
    /// </summary>
    private void BallRespawn()
    {
        currentBall++;
        if (currentBall >= BALLS_SIZE)
            currentBall = 0;
        
        // Every ball bonus is switched off on respawn, and the score chain is cleared as well.
        bonuses[(int)BONUSES.FIRE_BALL].BonusFireBall(false);//deactivate fire balls
        bonuses[(int)BONUSES.GIANT_BALL].BonusGiantBall(false);//deactivate giant balls
        bonuses[(int)BONUSES.TESLA_BALL].BonusTeslaBall(false);//deactivate tesla balls
        bonuses[(int)BONUSES.SPEED_BALL].BonusSpeedBall(false);//deactivate speed balls
        
        balls[currentBall].Respawn(this.ballRespawnObject.transform, this.ballStartSpeed, this.centerPointTransform.position);
        
        instance.scoreCumulation = 0;
        instance.scoreCumulationTotal = 0;
    }

    public float ballMaxSpeed;

    public GameObject shipObject;
    public GameObject ballRespawnObject;
    
    public GameObject centerPointObject;
    public GameObject shipMeshObject;
    public GameObject shipMeshGroupObject;
    public Camera cameraObject;
    
    public ParticleEmitter leftJetEmitter;
    public ParticleEmitter rightJetEmitter;
    public ParticleEmitter insideParticleEmitter;
    public ParticleEmitter bulletTimeEmitter;
    public GameObject leftShieldObject;
    public GameObject rightShieldObject;

    public GameObject scorePointTextPrefab;

    public float ballStartSpeed;

    public float shipSpeed;
    public float cameraLocalMinY;

    public float cameraDeviationSpeed;
    public float cameraDeviationBackSpeed;
    public float cameraDeviationMax;
    public float shipMeshRotationMultiplier;

    public float bonusSpeed;
    public float bonusFireBallDuration;
    public float bonusGiantBallDuration;
    public float bonusGiantBallSize;
    public float bonusTeslaBallDuration;
    public float bonusSpeedBallDuration;
    public float bonusSpeedSpeed;
    public float bonusShipSizeDuration;
    public float bonusShipSizeSize;
    public float bonusShipBulletTimeDuration;
    public float bonusShipShieldDuration;

    /// <summary>
    /// Level loader: create single instance of bonus objects rather than using object pool
    /// </summary>
    private void PrepareBonuses()
    {
        // One object per bonus type, indexed by the BONUSES value. The size 7 must match the loop
        // in BonusesService and the CreateBonus calls.
        bonuses = new BonusHelper[7];
        
        CreateBonus(BONUSES.FIRE_BALL, bonusFireBallDuration);
        CreateBonus(BONUSES.GIANT_BALL, bonusGiantBallDuration);
        CreateBonus(BONUSES.TESLA_BALL, bonusTeslaBallDuration);
        CreateBonus(BONUSES.SPEED_BALL, bonusSpeedBallDuration);
        CreateBonus(BONUSES.SHIP_SIZE, bonusShipSizeDuration);
        CreateBonus(BONUSES.SHIP_BULLET_TIME, bonusShipBulletTimeDuration);
        CreateBonus(BONUSES.SHIP_SHIELD, bonusShipShieldDuration);
    }
    /// <summary>
    /// Level loader: create single instance of bonus objects rather than using object pool, helper method
    /// </summary>
    /// <param name="bonusID"></param>
    /// <param name="duration"></param>
    private void CreateBonus(BONUSES bonusID, float duration)
    {
        this.bonuses[(int)bonusID] = new BonusHelper();
        this.bonuses[(int)bonusID].gameObject = (GameObject)Instantiate(this.bonusesPrefabs[(int)bonusID], Vector3.zero, Quaternion.identity);
        this.bonuses[(int)bonusID].gameObject.name = this.bonusesPrefabs[(int)bonusID].name;
        this.bonuses[(int)bonusID].gameObject.SetActiveRecursively(false);
        this.bonuses[(int)bonusID].transform = this.bonuses[(int)bonusID].gameObject.transform;
        this.bonuses[(int)bonusID].rigidbody = this.bonuses[(int)bonusID].gameObject.GetComponent<Rigidbody>();
        this.bonuses[(int)bonusID].bonusComponent = this.bonuses[(int)bonusID].gameObject.GetComponent<Bonus>();
        this.bonuses[(int)bonusID].duration = duration;
        this.bonuses[(int)bonusID].bonusType = bonusID;
    }

    /// <summary>
    /// Creates the score point texts pool
    /// </summary>
    private void PrepareScorePointTexts()
    {
        currentSPT = -1;
        
        scorePointTexts = new GameObject[SPT_SIZE];
        
        for (int i = 0; i < SPT_SIZE; i++)
        {
            scorePointTexts[i] = (GameObject)Instantiate(this.scorePointTextPrefab, Vector3.zero, Quaternion.identity);
            scorePointTexts[i].active = false;
        }
    }

    /// <summary>
    /// Manages the initial variables and animations: handles the countdown and the initial animation of the spaceship
    /// </summary>
    private void StartService()
    {
        // Once startTimer reaches 4 the intro is over; the timer is never advanced again, so this
        // routine costs nothing for the rest of the level.
        if (startTimer >= 4f)
            return; //if the level has finished the animation do not process this routine anymore
        
        startTimer += Time.deltaTime;//count the time since the level started
        
        //animate the spaceship
        shipTransform.position = new Vector3(shipTransform.position.x, shipTransform.position.y - (Time.deltaTime * 7), shipTransform.position.z);
        // The intro drops the ship at 7 units per second from y = 20, set in Start, and clamps it
        // 0.1 above its starting height.
        if (shipTransform.position.y < (shipStartY + 0.1f))
            shipTransform.position = new Vector3(shipTransform.position.x, (shipStartY + 0.1f), shipTransform.position.z);
        
        if (startTimer < 1f)//countdown
        { //3
            labelCountdown.text = "3";
            // Beeps "3" only on the first frame, and only if that frame is 0.3 s or shorter, so a
            // long first frame after loading stays silent.
            if (startTimer - Time.deltaTime <= 0 && Time.deltaTime <= 0.3f)
                AudioManager.instance.PlaySound(AudioManager.instance.soundBeep); //emit beep sound
        }
        else if (startTimer < 2f)
        { //2
            labelCountdown.text = "2";
            // The beep plays on the first frame whose start lies at or before the 1 s boundary;
            // startTimer is past 1 here, so it fires once per number.
            if (startTimer - Time.deltaTime <= 1)
                AudioManager.instance.PlaySound(AudioManager.instance.soundBeep); //emit beep sound
        }
        else if (startTimer < 3f)
        { //1
            labelCountdown.text = "1";
            if (startTimer - Time.deltaTime <= 2)
                AudioManager.instance.PlaySound(AudioManager.instance.soundBeep); //emit beep sound
        }
        else if (startTimer < 4f)
        { //GO
            labelCountdown.text = "GO!";
            // The start sound uses the same once-per-crossing test at 3 s, the same moment the
            // first ball is launched below.
            if (startTimer - Time.deltaTime <= 3)
                AudioManager.instance.PlaySound(AudioManager.instance.soundStart); //emit start level sound
        }
        
        if (startTimer >= 3f)
        {
            // The flag makes the first BallRespawn happen exactly once, even though startTimer
            // stays between 3 and 4 for many frames.
            if (!ballRespawned)
            {
                BallRespawn();//the first ball is launched once
                ballRespawned = true;
            }
        }

        if (startTimer >= 4f)
            labelCountdown.enabled = false;//hide the text

    }

    private bool ballRespawned;
    
    /// <summary>
    /// Manages the bonuses: handles the timer, the respown and the collision betweet ship
    /// </summary>
    private void BonusesService()
    {
        bonusTimeCounter += Time.deltaTime;//time counter used only to calculate if a bonus has exited from the level, needed for performance
        for (int i = 0; i < 7; i++)
        {
            bonuses[i].Service();
            
            if (bonusTimeCounter >= 1f)
                if (bonuses[i].gameObject.active)
                    if (Vector2.Distance(new Vector2(centerPointTransform.position.x, centerPointTransform.position.z), new Vector2(bonuses[i].transform.position.x, bonuses[i].transform.position.z)) >= ballLostDistance + 4)
                        bonuses[i].gameObject.SetActiveRecursively(false);
        }
        
        if (bonusTimeCounter >= 1f)
            bonusTimeCounter = 0;
    }

    /// <summary>
    /// These counters are static, so they are shared across instances and are not reset when a
    /// level reloads.
    /// </summary>
    [System.NonSerialized]
    public static float timeCounter = 0;
    [System.NonSerialized]
    public static float bonusTimeCounter = 0;
}
