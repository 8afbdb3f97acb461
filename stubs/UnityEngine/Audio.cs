// Stand-in for UnityEngine (Unity 5.4 API): AudioSource, AudioClip and Microphone (silent; they keep what is set).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private readonly int m_frequency = 44100;

        public AudioClip()
        {
        }

        internal AudioClip(string name, int samples, int frequency)
        {
            this.name = name;
            this.samples = samples;
            m_frequency = frequency;
        }

        public int samples { get; private set; }

        internal int Frequency
        {
            get { return m_frequency; }
        }

        // Silence.
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data != null)
            {
                Array.Clear(data, 0, data.Length);
            }
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float time { get; set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }
    }

    // A silent microphone: it records zeros, and its position follows the clock while recording.
    public static class Microphone
    {
        private static Stopwatch s_recording;
        private static AudioClip s_clip;
        private static bool s_loop;

        public static string[] devices
        {
            get { return new string[] { "Microphone" }; }
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_clip = new AudioClip("Microphone", Math.Max(1, lengthSec * frequency), frequency);
            s_loop = loop;
            s_recording = Stopwatch.StartNew();
            return s_clip;
        }

        public static void End(string deviceName)
        {
            s_recording = null;
        }

        public static bool IsRecording(string deviceName)
        {
            if (s_recording != null && !s_loop && s_recording.Elapsed.TotalSeconds * s_clip.Frequency >= s_clip.samples)
            {
                s_recording = null;
            }
            return s_recording != null;
        }

        // Samples recorded so far (at least 1 once recording has started).
        public static int GetPosition(string deviceName)
        {
            if (!IsRecording(deviceName))
            {
                return 0;
            }
            long pos = (long)(s_recording.Elapsed.TotalSeconds * s_clip.Frequency) + 1;
            return (int)(pos % s_clip.samples);
        }
    }
}
