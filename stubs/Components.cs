// Stand-in for the engine's (Unity's) components with plain state: lights, animators, audio,
// particles and canvases. Nothing is lit, animated, heard or drawn; the state stays readable.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public LightShadows shadows;
    }

    /// <summary>Keeps every trigger set, in order, so the host can print them.</summary>
    public class Animator : Behaviour
    {
        public List<string> Triggers = new List<string>();
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }
}
