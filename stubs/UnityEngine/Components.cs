// Stand-in of the Unity engine: the components, GUI and settings that the scripts use.
using System;

namespace UnityEngine
{
    /// <summary>A GUI element answers a hit test in the screen rectangle that the scene gives it.</summary>
    public class GUIElement : Behaviour
    {
        public Rect screenRect;
        public bool HitTest(Vector3 screenPosition) => screenRect.Contains(screenPosition);
    }

    public class GUIText : GUIElement
    {
        public string text = string.Empty;
        public Material material;
    }

    public class GUITexture : GUIElement
    {
        public Color color;
    }

    public class Texture : Object
    {
    }

    /// <summary>A value here, so that each copy of an object has its own.</summary>
    public struct Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        public float maxEnergy;
    }

    public class Camera : Behaviour
    {
    }

    /// <summary>A blank placeholder with a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Play plays the clip for its length; PlayOneShot records the clip as a sound played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float playedFor;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip;
            playedFor = 0;
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => Engine.sounds.Add(clip ? clip.name : "(none)");

        internal void Advance(float seconds)
        {
            playedFor += seconds;
            if (isPlaying && playedFor >= clip.length)
                isPlaying = false;
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add((image ? image.name : "(none)") + " " + position);
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style)
        {
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
