// Stand-in for the Unity engine (UnityEngine): rendering, sound, animation and immediate GUI kept as
// state only. Assets are named and blank.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class GUISkin : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;
        /// <summary>The last clip played once over the music.</summary>
        public AudioClip lastShot;
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void PlayOneShot(AudioClip c) => lastShot = c;
    }

    /// <summary>Plays no clip; sends the messages its clips would send as animation events: those under ""
    /// when its object shows, those under a parameter when that bool turns true or that trigger is set.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was) Send(name);
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => Send(name);
        public void Stop() { }
        public void Rebind() => bools.Clear();

        internal void Send(string key)
        {
            if (events.TryGetValue(key, out var messages))
                foreach (var m in messages) gameObject.SendMessage(m);
        }
    }

    public enum EventType { Layout, Repaint }

    public class Event
    {
        public static Event current;
        public EventType type;
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
