// Stand-in for UnityEngine's built-in components that only hold values: Animator, audio, particles, Light, Camera, Gizmos.
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Behaviour {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, (string name, bool value)> ties = new Dictionary<string, (string, bool)>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void Tie(string state, string boolName, bool value) => ties[state] = (boolName, value);
        internal bool Is(string state) => ties.TryGetValue(state, out var t) && GetBool(t.name) == t.value;
        /// <summary>
        /// Ignores layerIndex; IsName tests a bool tied by Tie, where Unity reads the live animator
        /// state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(this);
        internal override void Copied() { bools = new Dictionary<string, bool>(bools); ties = new Dictionary<string, (string, bool)>(ties); }
    }

    public struct AnimatorStateInfo {
        readonly Animator a;
        internal AnimatorStateInfo(Animator a) => this.a = a;
        public bool IsName(string name) => a.Is(name);
    }

    public class AudioSource : Behaviour {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Plays no sound; isPlaying holds until Pause or Stop, where Unity's would end with a
        /// clip.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour {
        public static float volume = 1;
    }

    public class ParticleSystem : Component {
        public bool enableEmission = true;
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour {
        public LightShadows shadows;
    }

    public class Camera : Behaviour { }

    public static class Gizmos {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
