// Stand-in for the Unity engine's audio: clips read from WAV files (only their length matters
// here).
using System;

namespace UnityEngine {
    public class AudioClip : Object {
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public int samples { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        /// <summary>Reads the format and data chunks of a RIFF WAVE file; null when it is none.</summary>
        internal static AudioClip FromWav(byte[] data) {
            if (data.Length < 12 || System.Text.Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(data, 8, 4) != "WAVE") {
                return null;
            }
            var clip = new AudioClip();
            int bytesPerSample = 2;
            for (int pos = 12; pos + 8 <= data.Length;) {
                string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                int size = BitConverter.ToInt32(data, pos + 4);
                if (id == "fmt ") {
                    clip.channels = BitConverter.ToInt16(data, pos + 10);
                    clip.frequency = BitConverter.ToInt32(data, pos + 12);
                    bytesPerSample = Math.Max(1, BitConverter.ToInt16(data, pos + 22) / 8);
                } else if (id == "data") {
                    clip.samples = size / (bytesPerSample * Math.Max(1, clip.channels));
                }
                pos += 8 + size + (size & 1);
            }
            return clip;
        }
    }
}

namespace UnityEngine {
    public enum AudioRolloffMode {
        Linear = 1
    }

    public class AudioListener : Behaviour {
    }

    /// <summary>Plays its clip for the clip's length in frame time (unscaled), looping if asked.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Stored but never acted on: the source does not start by itself. Unity plays the clip
        /// automatically when the object awakes with this set.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float spread { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public float time { get; private set; }

        public void Play() {
            time = 0f;
            isPlaying = clip != null;
        }

        public void Stop() {
            isPlaying = false;
            time = 0f;
        }

        private void Update() {
            if (!isPlaying) {
                return;
            }
            time += Time.unscaledDeltaTime * pitch;
            if (time >= clip.length) {
                if (loop && clip.length > 0f) {
                    time %= clip.length;
                } else {
                    Stop();
                }
            }
        }
    }
}
