// Stand-in for the Unity engine: audio, animation, camera, textures and downloads. Nothing is heard or drawn;
// each keeps the state and timing the game's scripts read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>
    /// Plays from Play or PlayScheduled until Pause, Stop, the scheduled end or, unless it loops, the clip's end.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private bool _playing;
        private double _startTime;
        private double _endTime = double.MaxValue;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                ThrowIfDestroyed();
                return _playing && AudioSettings.dspTime < _endTime
                    && (loop || clip == null || AudioSettings.dspTime < _startTime + clip.length);
            }
        }

        public void Play()
        {
            PlayScheduled(AudioSettings.dspTime);
        }

        public void PlayScheduled(double time)
        {
            _playing = true;
            _startTime = time;
            _endTime = double.MaxValue;
        }

        public void SetScheduledEndTime(double time)
        {
            _endTime = time;
        }

        public void Pause()
        {
            _playing = false;
        }

        public void Stop()
        {
            ThrowIfDestroyed();
            _playing = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioReverbFilter : Behaviour
    {
    }

    public static class AudioSettings
    {
        public static double dspTime => Time.Now;
    }

    public enum AnimationBlendMode
    {
        Blend,
        Additive
    }

    public enum QueueMode
    {
        CompleteOthers,
        PlayNow
    }

    public enum WrapMode
    {
        Once,
        Loop
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }

        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }

        public AnimationClip clip { get; internal set; }

        public float speed { get; set; } = 1f;

        public float weight { get; set; }

        public AnimationBlendMode blendMode { get; set; }
    }

    /// <summary>
    /// Holds named clips; the clip last started by CrossFade or CrossFadeQueued plays for its length at its speed,
    /// or for ever if it loops. Blend only sets a clip's weight.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        private AnimationState _current;
        private double _startTime;

        public AnimationState this[string name] => _states.TryGetValue(name, out var state) ? state : null;

        public bool isPlaying => _current != null
            && (_current.clip.wrapMode == WrapMode.Loop || Time.Now - _startTime < _current.clip.length / _current.speed);

        public bool IsPlaying(string name) => isPlaying && _current.name == name;

        public void AddClip(AnimationClip clip, string newName)
        {
            _states[newName] = new AnimationState { name = newName, clip = clip };
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Begin(this[animation]);
        }

        /// <summary>
        /// With QueueMode.PlayNow, starts a fresh copy of the clip's state at once and returns it.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            var state = this[animation];
            return Begin(new AnimationState { name = state.name, clip = state.clip });
        }

        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            this[animation].weight = targetWeight;
        }

        private AnimationState Begin(AnimationState state)
        {
            _current = state;
            _startTime = Time.Now;
            state.weight = 1f;
            return state;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }

    public class Renderer : Component
    {
    }

    public class Material : Object
    {
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// The bytes that were downloaded.
        /// </summary>
        public byte[] bytes { get; internal set; }
    }

    /// <summary>
    /// Fetches a URL (http, https or file) in the background; a coroutine that yields it waits until it is done.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly Task<byte[]> _download;

        public WWW(string url)
        {
            _download = Task.Run(() =>
            {
                var uri = new Uri(url);
                return uri.IsFile ? File.ReadAllBytesAsync(uri.LocalPath) : Client.GetByteArrayAsync(uri);
            });
        }

        public bool isDone => _download.IsCompleted;

        public string error => _download.IsFaulted ? _download.Exception.GetBaseException().Message : null;

        public Texture2D texture => new Texture2D { bytes = _download.Result };

        /// <summary>
        /// Nothing native is held here to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
