// Stand-in for the FMOD Studio low-level API (FMOD, FMOD.Studio): event instances keep their state and play nothing.
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE }

    public struct VECTOR { public float x, y, z; }

    public struct ATTRIBUTES_3D { public VECTOR position, velocity, forward, up; }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }

    /// <summary>An event instance: a handle to state kept here; nothing sounds.</summary>
    public struct EventInstance
    {
        class State
        {
            public string path;
            public bool released;
            public PLAYBACK_STATE playback = PLAYBACK_STATE.STOPPED;
            public ATTRIBUTES_3D attributes;
            public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        }
        State state;

        internal EventInstance(string path) { state = new State { path = path }; }

        public bool isValid() => state != null && !state.released;
        RESULT Do(System.Action<State> a)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            a(state);
            return RESULT.OK;
        }
        public RESULT start() => Do(s => s.playback = PLAYBACK_STATE.PLAYING);
        /// <summary>
        /// The mode is ignored and the state becomes STOPPED at once, whereas FMOD with
        /// ALLOWFADEOUT reports STOPPING while the event fades.
        /// </summary>
        public RESULT stop(STOP_MODE mode) => Do(s => s.playback = PLAYBACK_STATE.STOPPED);
        public RESULT release() => Do(s => s.released = true);
        public RESULT set3DAttributes(ATTRIBUTES_3D attributes) => Do(s => s.attributes = attributes);
        public RESULT setParameterValue(string name, float value) => Do(s => s.parameters[name] = value);
        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = isValid() ? this.state.playback : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }
}
