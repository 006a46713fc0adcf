// Stand-in for the engine's particles and audio: they keep their state and make nothing seen or heard.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
        MinMaxCurve rate = 10f;
        bool emitting = true;
        public EmissionModule emission => new EmissionModule { system = this };
        public uint randomSeed { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Pause also clears isPlaying, so a paused system counts as stopped here; Unity keeps a
        /// paused system out of the stopped state and reports it through isPaused.
        /// </summary>
        public bool isStopped => !isPlaying;
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here; in Unity this is the clip's duration in seconds.
        /// </summary>
        public float length => 0f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that does not loop; Unity
        /// clears it once the clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio { internal class Imported { } }
