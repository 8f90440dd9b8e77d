// Stand-in for the Unity engine: Animator with a current state name, particle systems, visual effects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public bool keepAnimatorControllerStateOnDisable;
        string state = "";
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string name) => state = name;
        public void SetBool(string name, bool value) => bools[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
        public float length => Host.clipLength;
    }

    // Plays on Awake and on Play() for its duration (one second unless set).
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        double playedAt = double.NegativeInfinity;

        public void Play() => playedAt = Time.timeD;
        public bool isPlaying => Time.timeD < playedAt + duration - 1e-6;
        internal override void OnAwake() => Play();
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour { }
}
