/*
 * Plays level 1-1 and a few other levels from the main menu, through the base class's Play, Win
 * and LoseBall helpers. The tests cover the countdown, steering, lost balls, brick chains,
 * bonuses, the win and lose screens, pausing and saved progress. Time advances only through
 * "frames N" commands. Results are read from scene objects looked up by name, from
 * GameManager.instance and from PlayerPrefs. Several tests set GameManager fields or call its
 * methods directly, so they can reach a score, chain or bonus without playing for it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// The arena's turn is read as the Y euler angle of the object named CenterPoint.
    /// </summary>
    static float Yaw => Obj("CenterPoint").transform.eulerAngles.y;
    /// <summary>
    /// Signed shortest turn in -180..180, so a step across the 0/360 wrap stays small; from 359 to
    /// 1 gives (1 - 359 + 540) % 360 - 180 = 2, and the +540 keeps the left operand of % positive
    /// for angles in 0..360.
    /// </summary>
    static float Turned(float from, float to) => ((to - from + 540) % 360) - 180;

    [Fact]
    public void LevelStart_CountsDownFliesTheShipInAndLaunchesTheFirstBall()
    {
        // 29 frames after the level click, the countdown is still on "3" and the ship is still
        // high above the arena; every later step of 60 frames moves the countdown on by one.
        Play(1, 1, 29);
        Assert.Equal("3", Text("Countdown"));
        Assert.True(Obj("Ship").transform.position.y > 16);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Do("frames 60");
        Assert.Equal("2", Text("Countdown"));
        Do("frames 60");
        Assert.Equal("1", Text("Countdown"));
        // No ball is active before "GO!", and exactly one is created when it shows.
        Assert.Empty(Game.balls.Where(b => b.gameObject.active));
        Do("frames 60");
        Assert.Equal("GO!", Text("Countdown"));
        Assert.Equal(1, BallHelper.counter);
        Assert.Equal(2.1f, Obj("Ship").transform.position.y, 3);
        Do("frames 60");
        Assert.False(Obj("Countdown").GetComponent<GUIText>().enabled);
        // Button clicks are filtered out, so only the three countdown beeps and the start sound
        // remain, in that order.
        Assert.Equal(new[] { "beep", "beep", "beep", "start" }, Engine.sounds.Where(s => s != "button"));
        Assert.Equal("FPS: 60", Text("FPS"));
    }

    [Fact]
    public void Steering_TurnsTheArenaWithARampFiresTheFarJetAndSwingsTheCamera()
    {
        // Starts well after the first ball is launched, so steering is measured in normal play.
        Play(1, 1, 240);
        float yaw = Yaw;
        Do("hold LeftArrow", "frames 1");
        float firstStep = Turned(yaw, Yaw);
        Do("frames 60");
        yaw = Yaw;
        Do("frames 1");
        // The held key ramps up: the first frame turns by under half a degree, while a frame after
        // 61 frames of holding turns by 2 degrees.
        Assert.InRange(firstStep, 0.01f, 0.5f);
        Assert.Equal(2f, Turned(yaw, Yaw), 2);
        // Turning with LeftArrow fires the right jet, not the left one, and moves the camera to x
        // above 1.
        Assert.True(Game.rightJetEmitter.emit);
        Assert.False(Game.leftJetEmitter.emit);
        Assert.True(Obj("Camera").transform.localPosition.x > 1);

        Do("release LeftArrow", "axis 0.5", "frames 60");
        yaw = Yaw;
        Do("frames 1");
        // With the key released, an axis value of 0.5 turns the arena by -0.5 degrees a frame, the
        // other way from LeftArrow. The left jet fires instead and the camera returns to x 0.
        Assert.Equal(-0.5f, Turned(yaw, Yaw), 2);
        Assert.True(Game.leftJetEmitter.emit);
        Assert.Equal(0f, Obj("Camera").transform.localPosition.x);
    }

    [Fact]
    public void Balls_ShipFollowsTheBallALostBallCostsALifeAndTheLastOneLosesTheLevel()
    {
        Play(1, 1);
        // The ship's height follows the ball in play within one frame.
        BallInPlay.transform.position = new Vector3(0, 6, -5);
        Do("frames 1");
        Assert.Equal(6f, Obj("Ship").transform.position.y, 3);

        BallHelper lost = BallInPlay;
        LoseBall();
        // One lost ball costs one of the balls left; a new ball takes its place, so the ball
        // counter stays at 1.
        Assert.Equal(2, Game.ballsLeft);
        Assert.Equal(1, BallHelper.counter);
        Assert.NotSame(lost, BallInPlay);
        Assert.True(Shown("Star1") && Shown("Star2"));
        Do("frames 125");
        // 125 frames later the Star1 object is hidden and the lost ball is switched off.
        Assert.False(Shown("Star1"));
        Assert.False(lost.gameObject.active);

        // With nobody steering, the test expects the remaining balls to be lost within 1000
        // frames, which ends the level as failed.
        Do("frames 1000");
        Assert.Equal(0, Game.ballsLeft);
        Assert.Equal("Level Failed", Text("LabelAfterGame"));
    }

    [Fact]
    public void Bricks_BreakScoreInAChainFloatThePointsAndTurnTheTeslaBonusOn()
    {
        Play(1, 1);
        Do("hit Brick1");
        Assert.False(Shown("Brick1"));
        // A single brick scores 100.
        Assert.Equal(100UL, Game.score);
        Assert.Equal(5, Game.bricksLeft);
        Assert.Contains("hit", Engine.sounds);

        Do("hit Brick2", "hit Brick3", "frames 30");
        // Each brick in a chain is worth 100 more than the one before, so bricks 1 to 3 give 100 +
        // 200 + 300 = 600; the floating text shows that chain value in a colour whose blue part is
        // 1.
        Assert.Equal(600UL, Game.score);
        Assert.Equal("600", Obj("ScorePointText").GetComponent<TextMesh>().text);
        Assert.Equal(1f, Obj("ScorePointText").GetComponent<Renderer>().material.color.b);
        Do("frames 700");
        // After 700 more frames the Tesla ball bonus has a running timer and the floating points
        // text is hidden.
        Assert.True(Game.bonuses[(int)BONUSES.TESLA_BALL].timer > 0);
        Assert.True(Game.bricksLeft == 3 && !Shown("ScorePointText"));
    }

    [Fact]
    public void Bricks_ChainIsCappedAt1700ShownGoldAndResetWhenABallRespawns()
    {
        Play(1, 1);
        for (int i = 0; i < 20; i++)
            Game.AddScore(Vector3.zero);
        Assert.Equal(1700UL, Game.scoreCumulation);
        Do("frames 30");
        Color color = Obj("ScorePointText").GetComponent<Renderer>().material.color;
        // At the cap the floating text turns gold, with red 1, green 0.85 and blue 0.
        Assert.Equal((1f, 0.85f, 0f), (color.r, color.g, color.b));

        LoseBall();
        // A respawned ball starts the chain again from zero.
        Assert.Equal(0UL, Game.scoreCumulation);
    }

    [Fact]
    public void Bonuses_SwitchOffAfterTheirDurationAndWhenABallRespawns()
    {
        Play(1, 1);
        Game.bonuses[(int)BONUSES.SPEED_BALL].BonusSpeedBall(true);
        Game.bonuses[(int)BONUSES.FIRE_BALL].BonusFireBall(true);
        // The speed ball bonus raises the ball's speed to 14. After a respawn the bonus timers are
        // back to zero and the new ball moves at 8.
        Assert.Equal(14f, BallInPlay.rigidbody.velocity.magnitude, 3);
        LoseBall();
        Assert.Equal(0f, Game.bonuses[(int)BONUSES.SPEED_BALL].timer);
        Assert.Equal(0f, Game.bonuses[(int)BONUSES.FIRE_BALL].timer);
        Assert.Equal(8f, BallInPlay.rigidbody.velocity.magnitude, 3);

        BallInPlay.rigidbody.velocity = Vector3.zero;
        Game.bonuses[(int)BONUSES.GIANT_BALL].BonusGiantBall(true);
        Assert.Equal(2f, BallInPlay.transform.localScale.x);
        // With the ball stopped, the giant ball bonus is still on after 590 frames and off after
        // 610: scale back to 1 and timer 0.
        Do("frames 590");
        Assert.Equal(2f, BallInPlay.transform.localScale.x);
        Do("frames 20");
        Assert.Equal(0f, Game.bonuses[(int)BONUSES.GIANT_BALL].timer);
        Assert.Equal(1f, BallInPlay.transform.localScale.x);
    }

    [Fact]
    public void Win_ShowsScoresAndStarsSavesProgressUnlocksAndGoesOnToTheNextLevel()
    {
        Play(1, 1);
        Win();
        Assert.Equal("Level Cleared", Text("LabelAfterGame"));
        Assert.Equal(0f, Time.timeScale);
        // All six bricks in one chain give 100 + 200 + ... + 600 = 2100, shown with digits grouped
        // by a space.
        Assert.Equal("2 100", Text("LabelScore"));
        Assert.Equal("2 100", Text("LabelHighScore"));
        Assert.Equal("2100", PlayerPrefs.GetString("1-1_highScore"));
        Assert.Equal(3, PlayerPrefs.GetInt("1-1_stars", 0));
        // Winning 1-1 opens a second level of world 1 and is saved as one finished level, with 3
        // stars and one achievement flag.
        Assert.Equal(2, PlayerPrefs.GetInt("1_openLevels", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("finishedLevels", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("achivementsUnlockedBitFlag", 0));
        Assert.Equal("Speed Runner", Text("LabelAch"));
        // The stars are drawn only after the achievement popup is closed with AchOff.
        Assert.Equal(0, Drawn("star"));

        Do("click AchOff");
        Assert.Equal(3, Drawn("star"));
        // After 80 frames, Space leaves the result screen for 1-2 and time runs again.
        Do("frames 80", "key Space");
        Assert.Equal("1-2", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Win_ScoreLabelsGroupDigitsByThree()
    {
        Play(1, 1);
        Win();
        Game.score = 1000;
        Game.highScore = 1234567;
        Game.overallHighScore = 123456;
        // Switching the after-game menu off and on again makes the labels read the changed score
        // fields.
        Game.menuAfterGame.SetActiveRecursively(false);
        Game.menuAfterGame.SetActiveRecursively(true);
        Assert.Equal("1 000", Text("LabelScore"));
        Assert.Equal("1 234 567", Text("LabelHighScore"));
        Assert.Equal("123 456", Text("LabelOverallHighScore"));
    }

    [Fact]
    public void Win_AfterTheLastLevelOfAWorldGoesToTheNextWorldAndAfterTheLastWorldToTheMenu()
    {
        // Opening 12 levels of world 1 and 21 of world 5 makes Level12 and Level21 clickable;
        // after each, a key press goes on to the next world, or to the main menu after world 5.
        PlayerPrefs.SetInt("1_openLevels", 12);
        PlayerPrefs.SetInt("5_openLevels", 21);
        Play(1, 12);
        Win();
        Do("frames 80", "key Return");
        Assert.Equal("2-1", Application.loadedLevelName);

        // Escape pauses, Menu goes to the level selection and Back to the world selection.
        Do("key Escape", "click Menu", "click Back", "click World5", "click Level21", "frames 200");
        Win();
        Do("frames 80", "key Return");
        Assert.Equal("MenuMain", Application.loadedLevelName);
    }

    [Fact]
    public void Win_AchievementsUnlockByTheirRulesAndOnlyOnce()
    {
        Play(1, 1);
        Game.timer = 30;
        Game.score = 99999;
        Game.ballMaxHeight = 34.9f;
        // A score of 99999 and a height of 34.9 fall just short, so no achievement opens.
        Game.AchHelper();
        Assert.False(Game.showAchPopup);

        Game.score = 100000;
        Game.ballMaxHeight = 35;
        Game.AchHelper();
        Assert.True(Game.showAchPopup);
        Assert.Equal("Climber", Game.unlockedAchStr);
        // A score of 100000 and a height of 35 each open an achievement, setting bits 1 and 8, and
        // the popup names Climber.
        Assert.Equal(1 | 8, Game.achivementsUnlockedBitFlag);

        Game.showAchPopup = false;
        // A second check with the same values opens nothing new, so no popup appears.
        Game.AchHelper();
        Assert.False(Game.showAchPopup);
    }

    [Fact]
    public void Lose_AKeyReloadsTheSameLevelAndNothingIsSaved()
    {
        Play(1, 1);
        Game.ballsLeft = 0;
        // With no balls left, the level fails on the next frame.
        Do("frames 1");
        Assert.Equal("Level Failed", Text("LabelAfterGame"));
        GameManager lost = Game;
        Do("key Return");
        Assert.Equal("1-1", Application.loadedLevelName);
        Do("frames 80", "key Return");
        // A new GameManager with 1-1 still loaded shows that the same level was reloaded and not
        // advanced; no high score or stars are saved for it.
        Assert.NotSame(lost, Game);
        Assert.Equal("1-1", Application.loadedLevelName);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("1-1_highScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("1-1_stars", 0));
    }

    [Fact]
    public void Pause_StopsTheGameAlternatesItsLabelResumesRestartsAndGoesToTheMenu()
    {
        Play(1, 1);
        Do("key Escape");
        Vector3 ball = BallInPlay.transform.position;
        Do("frames 1");
        // One frame after Escape, time is stopped and the HUD is hidden.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Shown("MenuGamePlayHUD"));
        Assert.Equal("Pause", Text("LabelPause"));
        Do("frames 60");
        // The pause label alternates between "Pause" and the level name, and the paused ball does
        // not move.
        Assert.Equal("1-1", Text("LabelPause"));
        Assert.Equal(ball, BallInPlay.transform.position);

        Do("key P");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("MenuPause"));
        Assert.True(Shown("MenuGamePlayHUD"));

        GameManager first = Game;
        Do("key P", "click Restart");
        // Restart from the pause menu builds a new GameManager and restores normal time.
        Assert.NotSame(first, Game);
        Assert.Equal(1f, Time.timeScale);

        Do("key P", "click Menu");
        Assert.Equal("MenuMain", Application.loadedLevelName);
        // Menu from the pause screen opens the main menu scene at the level selection, not at the
        // Play button.
        Assert.True(Shown("Level1"));
        Assert.False(Shown("Play"));
    }

    [Fact]
    public void SavedProgress_IsReadByANewRunAndAReplayKeepsTheBetterScore()
    {
        Play(1, 1);
        Win();
        NewRun();
        Do("click Play");
        // A new run reads the saved progress: world 1 shows 2 of 12 levels open, and 1-1 starts
        // with its best score, stars and finished count.
        Assert.Equal("2/12", Text("World1Open"));
        Play(1, 1);
        Assert.Equal(2100UL, Game.highScore);
        Assert.Equal(2100UL, Game.overallHighScore);
        Assert.Equal((3, 1), (Game.highStars, Game.finishedLevels));

        Do("hit Brick1", "hit Brick2", "hit Brick3");
        LoseBall();
        Win();
        // The chain restarts after the lost ball, and hits on bricks 1 to 3, already broken, add
        // nothing. So bricks 4 to 6 give 100 + 200 + 300 = 600 on top of the first 600, for 1200.
        // The saved 2100 stays as the high score.
        Assert.Equal(1200UL, Game.score);
        Assert.Equal("2100", PlayerPrefs.GetString("1-1_highScore"));
        Assert.Equal("2 100", Text("LabelHighScore"));
    }
}
