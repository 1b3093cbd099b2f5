/*
 * Keeps one persistent audio object that loops shuffled menu music and plays one-shot effects. The
 * first Awake stores itself in the static instance, survives scene loads, reads the music and
 * sound switches from PlayerPrefs, and starts music if it is enabled. Update then moves through
 * menuMusicClips whenever the shared source stops, reshuffling at the start of each pass.
 * SetMusicState and SetSoundState flip the static 0/1 flags and persist them, and PlaySound checks
 * soundEnabled before playing.
 */
using UnityEngine;
using System;

[Serializable]
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    /// <summary>
    /// Static, so every method uses the same source; Awake sets it once from musicClip1.
    /// </summary>
    public static AudioSource currentMusic;
    public AudioSource musicClip1;
    public AudioSource soundButtonSource;
    public AudioClip soundButton;
    public AudioClip soundBoom;
    public AudioClip soundHit1;
    public AudioClip soundHit2;
    public AudioClip soundHit3;
    public AudioClip soundHit4;
    public AudioClip soundBonus;
    public AudioClip soundBeep;
    public AudioClip soundStart;
    public AudioClip soundJumpPad;
    public AudioClip soundLauncher;
    public AudioClip soundGameOver;
    public AudioClip soundWin;
    public AudioClip[] menuMusicClips;
    /// <summary>
    /// Held as 0 or 1 to match the PlayerPrefs integers; any nonzero value counts as on.
    /// </summary>
    public static int musicEnabled;
    public static int soundEnabled;
    public static int mouseControlEnabled;
    [System.NonSerialized]
    public bool showSettingsMenu;
    [System.NonSerialized]
    public int onlineSlot;
    [System.NonSerialized]
    public int menuMusicIndex;
    private AudioClip prevMenuClip;
    
    public AudioManager()
    {
        onlineSlot = -1;
    }
    
    public virtual void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.fontSize = 8;
        style.normal.textColor = new Color(0.6f, 0.6f, 0, 0.2f);
        GUILayout.Label(".", style);
    }
    
    public virtual void Awake()
    {
        // Only the first instance to wake runs this setup; a later copy leaves the static fields
        // alone.
        if (!instance)
        {
            UnityEngine.Object.DontDestroyOnLoad(this);
            instance = this;
            currentMusic = musicClip1;
            // The clip is picked at index 0 before the shuffle, so the first track is the one at
            // index 0 in inspector order.
            currentMusic.clip = menuMusicClips[menuMusicIndex];
            RandomizeBuiltinArray(menuMusicClips);
            musicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1);
            soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1);
            mouseControlEnabled = PlayerPrefs.GetInt("MouseControlEnabled", 0);
            mouseControlEnabled = 0;
            if (musicEnabled != 0)
            {
                currentMusic.Play();
            }
        }
    }
    
    public virtual void Update()
    {
        if (!currentMusic.isPlaying && musicEnabled != 0)
        {
            // Index 0 here means a pass has just wrapped or playback has only begun, so the order
            // is reshuffled once per pass.
            if (menuMusicIndex == 0)
            {
                RandomizeBuiltinArray(menuMusicClips);
            }
            menuMusicIndex++;
            if (menuMusicIndex >= menuMusicClips.Length)
            {
                menuMusicIndex = 0;
            }
            // Skips the next clip if it was just played (a reshuffle or a wrap can bring it up),
            // avoiding a back-to-back repeat; with one clip the skip lands on it again.
            if (prevMenuClip != null && prevMenuClip == menuMusicClips[menuMusicIndex])
            {
                menuMusicIndex++;
                if (menuMusicIndex >= menuMusicClips.Length)
                {
                    menuMusicIndex = 0;
                }
            }
            currentMusic.clip = menuMusicClips[menuMusicIndex];
            prevMenuClip = menuMusicClips[menuMusicIndex];
            currentMusic.Play();
        }
        else if (musicEnabled == 0)
        {
            currentMusic.Stop();
        }
    }
    
    public virtual void SetMusicState(bool state)
    {
        if (state)
        {
            musicEnabled = 1;
            PlayerPrefs.SetInt("MusicEnabled", 1);
            if (!currentMusic.isPlaying)
            {
                currentMusic.Play();
            }
        }
        else
        {
            musicEnabled = 0;
            PlayerPrefs.SetInt("MusicEnabled", 0);
            currentMusic.Stop();
            // Reshuffles and loads the clip at the unchanged index, so turning music back on
            // starts a newly drawn track.
            RandomizeBuiltinArray(menuMusicClips);
            currentMusic.clip = menuMusicClips[menuMusicIndex];
        }
    }
    
    public virtual void SetSoundState(bool state)
    {
        if (state)
        {
            soundEnabled = 1;
            PlayerPrefs.SetInt("SoundEnabled", 1);
        }
        else
        {
            soundEnabled = 0;
            PlayerPrefs.SetInt("SoundEnabled", 0);
        }
    }
    
    public virtual void SetMouseControlState(bool state)
    {
        mouseControlEnabled = 0;
    }
    
    public virtual void PlaySound(AudioClip clip, Vector3 position)
    {
        if (soundEnabled != 0)
        {
            // All effects share soundButtonSource, and PlayOneShot lets overlapping effects mix on
            // that one source.
            soundButtonSource.PlayOneShot(clip);
        }
    }
    
    public virtual void PlaySound(AudioClip clip)
    {
        this.PlaySound(clip, Vector3.zero);
    }
    
    public static void RandomizeBuiltinArray(object[] arr)
    {
        // Fisher–Yates shuffle in place. For 3 items, i=2 swaps with a j in 0..2, then i=1 swaps
        // with a j in 0..1. The integer Range excludes its max, hence i + 1. Arrays of length 0 or
        // 1 are left as they are.
        int last = arr.Length - 1;
        for (int i = last; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            object tmp = arr[i];
            arr[i] = arr[j];
            arr[j] = tmp;
        }
    }
}
