using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the Player from empty PlayerPrefs and drives it with the Player's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    protected Player player;

    protected GameTest()
    {
        NewRun();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }

    /// <summary>
    /// As the Player's end and next start: PlayerPrefs saved, the game's statics as a new process has them.
    /// </summary>
    protected void NewRun()
    {
        if (player != null)
            PlayerPrefs.Save();
        StaticVariables.currentWorld = StaticVariables.currentLevel = -1;
        player = new Player(prefsFile);
    }

    protected string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            player.Run(command, output);
        return output.ToString();
    }

    protected static GameObject Obj(string name) => Engine.Objects.Where(go => go.name == name).OrderBy(go => !go.activeInHierarchy).First();
    protected static bool Shown(string name) => Engine.Objects.Any(go => go.name == name && go.activeInHierarchy);
    protected static string Text(string name) => Obj(name).GetComponent<GUIText>().text;
    protected static GameManager Game => GameManager.instance;
    protected static int Drawn(string texture) => Engine.drawn.Count(d => d.StartsWith(texture + " "));

    /// <summary>
    /// From the main menu to a level of the level selection, then until the first ball is in play
    /// </summary>
    protected void Play(int world, int level, int frames = 200)
    {
        Do("click Play", "click World" + world, "click Level" + level, "frames " + frames);
        Assert.Equal(world + "-" + level, Application.loadedLevelName);
    }

    protected void Win()
    {
        for (int brick = 1; brick <= 6; brick++)
            Do("hit Brick" + brick);
        Do("frames 50");
    }

    /// <summary>
    /// The ball in play falls out of the level and the once-a-second check finds it
    /// </summary>
    protected void LoseBall()
    {
        GameManager.timeCounter = 0;
        BallInPlay.transform.position = new Vector3(0, -5, 0);
        Do("frames 61");
    }

    protected static BallHelper BallInPlay => Game.balls.Single(b => b.gameObject.active && b.deactivationTimer == 0);
}
