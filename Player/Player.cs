/*
 * Drives the game from text commands. Construction boots the engine on the scene list from Scenes,
 * starting at MenuMain, and runs one frame so that scene's behaviours get their Start calls. After
 * that, each Run call parses one command and turns it into key or mouse state, a number of frames,
 * a delivered collision, or a printout. The hold, release and axis commands leave state that lasts
 * into later frames, while key and click press, run frames, and release on their own. Show with no
 * name also empties the engine's lists of sounds and URLs, so each printout lists only those since
 * the previous one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: boots the engine on the game's scenes and turns commands into input, frames and collisions.
/// </summary>
public class Player
{
    /// <summary>
    /// Every frame the host runs advances time by this amount, a sixtieth of a second.
    /// </summary>
    public const float FrameTime = 1f / 60;

    public Player(string prefsFile)
    {
        Engine.Boot(prefsFile, Scenes.All(), "MenuMain");
        Frames(1);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Runs one command; one it can't do prints one line saying so.
    /// </summary>
    public void Run(string line, TextWriter output)
    {
        // A split count of 2 keeps everything after the first word as one argument, so names with
        // spaces survive: "show a b" gives the argument "a b".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        KeyCode key;
        switch (words[0])
        {
            // A case whose guard fails falls through to default, so a bad or missing argument
            // prints "can't do"; "frames -3" and "key Foo" both end there.
            case "frames" when int.TryParse(arg, out int count) && count >= 0:
                Frames(count);
                break;
            // The key is held for exactly one frame, and GetKeyDown sees it in that frame only,
            // because the frame's end clears the down flags before the release.
            case "key" when Enum.TryParse(arg, out key):
                Input.SetKey(key, true);
                Frames(1);
                Input.SetKey(key, false);
                break;
            // No frame runs here, so the press shows as GetKeyDown in the next frame and as GetKey
            // until a release.
            case "hold" when Enum.TryParse(arg, out key):
                Input.SetKey(key, true);
                break;
            case "release" when Enum.TryParse(arg, out key):
                Input.SetKey(key, false);
                break;
            // The invariant culture makes "0.5" parse the same whatever the machine's locale.
            case "axis" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float axis):
                Input.horizontalAxis = axis;
                break;
            case "click":
                Click(arg, output);
                break;
            case "hit":
                Hit(arg, output);
                break;
            // Case order decides, so this bare form must come before the general show, which needs
            // a name.
            case "show" when arg.Length == 0:
                Show(output);
                break;
            case "show":
                Show(arg, output);
                break;
            default:
                output.WriteLine("can't do: " + line.Trim());
                break;
        }
    }

    /// <summary>
    /// OrderBy is stable and false sorts before true, so the first active object with the name
    /// wins, an inactive one is returned only if no active one exists, and null means no match.
    /// </summary>
    static GameObject Find(string name) =>
        Engine.Objects.Where(go => go.name == name).OrderBy(go => !go.activeInHierarchy).FirstOrDefault();

    void Click(string name, TextWriter output)
    {
        // Only an enabled GUIElement on an object active in the hierarchy counts, and the first
        // such match is the one clicked.
        GUIElement element = Engine.Objects.Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<GUIElement>()).FirstOrDefault(e => e != null && e.enabled);
        if (element == null)
        {
            output.WriteLine("no active element " + name);
            return;
        }
        // Clicks land at the centre of the element's rectangle: a rect at (0, 60) sized 300 by 30
        // gives (150, 75).
        Input.mousePosition = new Vector3(element.screenRect.x + element.screenRect.width / 2, element.screenRect.y + element.screenRect.height / 2, 0);
        // The button is down, and reads as newly down, only during this first frame; after the
        // release two more frames run with it up.
        Input.SetMouseButton(true);
        Frames(1);
        Input.SetMouseButton(false);
        Frames(2);
    }

    void Hit(string name, TextWriter output)
    {
        // Only an active ball that is not fading out (deactivationTimer 0) can hit. With no
        // GameManager, as in the menu scene, there is no ball.
        BallHelper ball = GameManager.instance ? GameManager.instance.balls.FirstOrDefault(b => b.gameObject.active && b.deactivationTimer == 0) : null;
        GameObject target = Find(name);
        if (ball == null)
            output.WriteLine("no ball in play");
        else if (target == null)
            output.WriteLine("no object " + name);
        else
        {
            // Both objects get OnCollisionEnter, and one frame then runs so the game can act on
            // it.
            Engine.Collide(ball.gameObject, target);
            Frames(1);
        }
    }

    static void Show(TextWriter output)
    {
        // Prints one line for the scene and screen, then one line per enabled GUIText, enabled
        // GUITexture or TextMesh on an active object.
        output.WriteLine("scene " + Application.loadedLevelName + ", screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " fullscreen" : " windowed"));
        foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
        {
            GUIText text = go.GetComponent<GUIText>();
            GUITexture texture = go.GetComponent<GUITexture>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (text && text.enabled)
                output.WriteLine("text " + go.name + ": " + text.text);
            if (texture && texture.enabled)
                output.WriteLine("texture " + go.name);
            if (mesh)
                output.WriteLine("mesh " + go.name + ": " + mesh.text);
        }
        // These are only the DrawTexture calls of the last frame, because each frame clears the
        // list before OnGUI.
        foreach (string drawn in Engine.drawn)
            output.WriteLine("drawn " + drawn);
        output.WriteLine("music " + (AudioManager.currentMusic && AudioManager.currentMusic.isPlaying ? AudioManager.currentMusic.clip.name : "off"));
        output.WriteLine("sounds " + string.Join(", ", Engine.sounds));
        output.WriteLine("urls " + string.Join(", ", Engine.urls));
        // Clearing after printing makes the next show list only sounds and URLs that came later.
        Engine.sounds.Clear();
        Engine.urls.Clear();
    }

    static void Show(string name, TextWriter output)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            output.WriteLine("no object " + name);
            return;
        }
        // The emitting flag is added only when the object has a ParticleEmitter.
        ParticleEmitter emitter = go.GetComponent<ParticleEmitter>();
        output.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", euler " + go.transform.eulerAngles
            + ", local " + go.transform.localPosition + ", scale " + go.transform.localScale + (emitter ? ", emitting " + emitter.emit : string.Empty));
    }
}
