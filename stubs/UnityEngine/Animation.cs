// Stand-in for UnityEngine.Animator and Animation: they keep their parameters and the clip asked for; no
// state machine or clip runs, so an animator stays in the state its controller rests in (none unless the host sets one).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state, stateTag;
        public bool IsName(string name) => state != null && state == name;
        public bool IsTag(string tag) => stateTag != null && stateTag == tag;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        /// <summary>
        /// The trigger stays true until it is set again; Unity resets a trigger once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName) { }
        string restingState, restingTag;
        /// <summary>The host: the controller's default state and its tag, where the animator stays.</summary>
        public void SetRestingState(string name, string tag) { restingState = name; restingTag = tag; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = restingState, stateTag = restingTag };
        internal override Object CloneAsset()
        {
            var a = (Animator)base.CloneAsset();
            a.parameters = new Dictionary<string, object>(parameters);
            return a;
        }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        /// <summary>
        /// Always 0 here, whereas Unity gives the clip's length in seconds.
        /// </summary>
        public float length => 0f;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing == name;
        public bool Play() => playing != null;
        /// <summary>
        /// Always true, even for a clip name never added; Unity returns false when there is no such
        /// clip.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
        public void CrossFade(string animation) => playing = animation;
        public void CrossFade(string animation, float fadeLength) => playing = animation;
        public void Stop() => playing = null;
        public void Stop(string name) { if (playing == name) playing = null; }
        internal override Object CloneAsset()
        {
            var a = (Animation)base.CloneAsset();
            a.states = new Dictionary<string, AnimationState>();
            return a;
        }
    }
}
