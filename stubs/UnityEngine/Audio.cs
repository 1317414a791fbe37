// Plain stand-in for Unity's audio classes: play state kept on the DSP clock, no sound is made (the engine is not rebuilt).
namespace UnityEngine
{
    public enum AudioType { MPEG = 13 }
    public enum AudioDataLoadState { Loaded = 2, Failed = 3 }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioDataLoadState loadState { get; internal set; } = AudioDataLoadState.Loaded;
    }

    public static class AudioSettings
    {
        // The audio clock runs in unscaled time, as the host's frames advance it.
        public static double dspTime => Time.realtimeSinceStartup;
    }

    public class AudioSource : Behaviour
    {
        AudioClip current;
        bool playing, paused;
        double start, pausedAt;

        public AudioClip clip { get => current; set { Stop(); current = value; } }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        // Playing from Play (or from the scheduled start's wait) until the clip's end, or for ever when looping.
        public bool isPlaying => playing && current != null && (loop || AudioSettings.dspTime < start + current.length);

        // After Pause, Play resumes where it stopped.
        public void Play() { start = AudioSettings.dspTime - (paused ? pausedAt : 0); playing = true; paused = false; }
        public void PlayScheduled(double time) { start = time; playing = true; paused = false; }
        public void Pause()
        {
            if (!playing) return;
            pausedAt = System.Math.Max(0, AudioSettings.dspTime - start);
            playing = false; paused = true;
        }
        public void Stop() { playing = paused = false; }
    }
}
