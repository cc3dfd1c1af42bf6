/*
 * Manages two music tracks, each an AudioSource wrapped with a 0–1 ratio, and cross-fades between
 * them when OnMenuEnter or OnInGameEnter changes the current track. Fades are kept one per track
 * in a dictionary, advanced by Update each frame, and removed once their timer runs out. The
 * applied source volume is the global music volume times the track ratio times the clip's own
 * ratio from SystemAudio. It is recomputed every frame once audio is enabled. Awake builds the
 * wrappers and sets Instance, so it must run before any public call.
 */
using System.Collections.Generic;
using UnityEngine;
using Valbezo;

/// <summary>
/// MusicManager. Controls music with fadeIn, fadeout and fading between two musics.
/// </summary>
public class MusicManager : MonoBehaviour
{
    #region Instance
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
    /// destruction.
    /// </summary>
    private static MusicManager _instance = null;

    public static MusicManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    [SerializeField]
    private AudioSource _menuMusicAudioSource = null;
    [SerializeField]
    private AudioSource _inGameMusicLoopAudioSource = null;

    private Music _menuMusic;
    private Music _inGameLoopMusic;
    /// <summary>
    /// Points at one of the two wrappers, or is null until the first enter call.
    /// </summary>
    private Music _currentMusic;

#region Setting
    // All loading-to time

    [SerializeField]
    private float _loadingToMenuFadeDuration = 0.5f;
    
    // Others

    [SerializeField]
    private float _menuToInGameFadeDuration = 2.0f;
    [SerializeField]
    private float _inGameToMenuFadeDuration = 2.0f;
    [SerializeField]
    private float _pauseFadeDuration = 1.0f;
    [SerializeField]
    private float _pauseMusicVolumeRatio = 0.4f;
#endregion

    bool _waitSystemAudioInit = false;

#region Local class
    private class Music
    {
        private AudioSource _source;
        /// <summary>
        /// The constructor overwrites this with the source's authored volume, so a source set to
        /// 0.6 starts with ratio 0.6.
        /// </summary>
        private float _ratio = 1.0f;

        public Music(AudioSource musicSource)
        {
            _source = musicSource;
            if (_source != null)
            {
                _ratio = _source.volume;
            }
        }

        public AudioSource Source
        {
            get
            {
                return _source;
            }
        }

        public float Ratio
        {
            get
            {
                return _ratio;
            }
            set
            {
                // Clamping to 0–1 and then calling Update rewrites the source volume at once, so
                // each fade step is heard in the same frame.
                _ratio = Mathf.Clamp01(value);
                Update();
            }
        }

        public float Volume
        {
            get
            {
                return Valbezo.SystemAudio.GetMusicVolume();
            }
        }

        public void Update()
        {
            if (_source != null)
            {
                // Example: music volume 0.8, ratio 0.5 and clip ratio 1.0 give a source volume of
                // 0.4.
                _source.volume = Volume * Ratio * Valbezo.SystemAudio.GetClipVolumeRatio(_source.clip);
            }
        }

        public override string ToString()
        {
            return _source.ToString();
        }
    }
#endregion

#region Script Locals
    private Dictionary<Music, FadeMusicProcess> _fadeProcessByMusic = new Dictionary<Music, FadeMusicProcess>();
#endregion

    private void FadeMusic(Music music, float startVolume, float aimedVolume, float duration)
    {
        // A new fade replaces any fade already running on the same track, and it starts from its
        // own start volume.
        _fadeProcessByMusic[music] = new FadeMusicProcess(music, startVolume, aimedVolume, duration);
    }

    private void UpdateFadeProcess(float deltaTime)
    {
        // Finished keys are collected first and removed after the loop, because a Dictionary
        // cannot be changed while it is being enumerated.
        List<Music> processesToRemove = new List<Music>();

        foreach (KeyValuePair<Music, FadeMusicProcess> fadeProcessByMusic in _fadeProcessByMusic)
        {
            bool finished = fadeProcessByMusic.Value.Update(deltaTime);
            if (finished)
            {
                processesToRemove.Add(fadeProcessByMusic.Key);
            }
        }

        foreach (Music musicToRemove in processesToRemove)
        {
            _fadeProcessByMusic.Remove(musicToRemove);
        }
    }

    /// <summary>
    /// Example with duration 2: an outgoing track at ratio 0.5 fades out over 1 second, dropping at
    /// the same rate as a full track would. The incoming track goes from 0 to 1 over 2 seconds.
    /// </summary>
    private void CrossFadeMusic(Music crossfadeOut, Music crossfadeIn, float duration)
    {
        if (crossfadeOut != null)
        {
            float outDuration = duration * crossfadeOut.Ratio;     // To adapt fade-out if starting volume is not 1
            FadeMusic(crossfadeOut, crossfadeOut.Ratio, 0.0f, outDuration);
        }

        if (crossfadeIn != null)
        {
            FadeMusic(crossfadeIn, 0.0f, 1.0f, duration);
        }
    }

    private bool MusicFading
    {
        get { return _fadeProcessByMusic.Count > 0; }
    }

    public void OnMenuEnter()
    {
        // Entering the track that is already current does nothing, so repeated calls don't restart
        // its fade.
        if (_currentMusic == _menuMusic)
        {
            return;
        }

        // LoadingtoMenu, InGameToMenu
        float fadeDuration = _loadingToMenuFadeDuration;

        // A null current track means nothing has played yet, which selects the loading duration.
        // Otherwise the in-game duration is used.
        if (_currentMusic != null)
        {
            fadeDuration = _inGameToMenuFadeDuration;
        }

        CrossFadeMusic(_currentMusic, _menuMusic, fadeDuration);
        _currentMusic = _menuMusic;
    }

    public void OnInGameEnter()
    {
        if (_currentMusic == _inGameLoopMusic)
        {
            return;
        }

        CrossFadeMusic(_currentMusic, _inGameLoopMusic, _menuToInGameFadeDuration);
        _currentMusic = _inGameLoopMusic;
    }

    private void Awake()
    {
        _instance = this;

        _menuMusic = new Music(_menuMusicAudioSource);
        _inGameLoopMusic = new Music(_inGameMusicLoopAudioSource);
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private void Start()
    {
        if (SystemAudio.IsEnable)
        {
            OnGameStart();
        }
        else
        {
            _waitSystemAudioInit = true;
        }
    }

    private void Update()
    {
        if (MusicFading)
        {
            UpdateFadeProcess(Time.deltaTime);
        }

        // Volumes are refreshed every frame, so changes to the global music volume or to clip
        // ratios apply without a fade.
        if (SystemAudio.IsEnable)
        {
            UpdateMusicsVolume();

            if (_waitSystemAudioInit)
            {
                OnGameStart();
                _waitSystemAudioInit = false;
            }
        }
    }

    public void OnGameStart()
    {
        // no menu music for ocean run
    }

    public void OnPause()
    {
        // Starting from the current ratio lets a pause taken mid-fade continue smoothly.
        // _currentMusic must already be set, since it is dereferenced.
        FadeMusic(_currentMusic, _currentMusic.Ratio, _pauseMusicVolumeRatio, _pauseFadeDuration);
    }

    public void OnResume()
    {
        // Resuming always fades to full ratio over two seconds instead of using
        // _pauseFadeDuration.
        FadeMusic(_currentMusic, _currentMusic.Ratio, 1.0f, 2.0f);
    }

    private void ScheduleLoopMusic(float time)
    {
        // dspTime is the audio clock, so the start time does not depend on frame timing or time
        // scale.
        double startTime = AudioSettings.dspTime + time;
        
        // The ratio is zeroed before scheduling, so the loop starts silent until something raises
        // its ratio.
        _inGameLoopMusic.Ratio = 0f;
        _inGameLoopMusic.Update();

        _inGameLoopMusic.Source.PlayScheduled(startTime);
    }

    private void CancelLoopMusic()
    {
        double endTime = AudioSettings.dspTime;

        // Ends the scheduled playback at the current audio clock time.
        _inGameLoopMusic.Source.SetScheduledEndTime(endTime);
    }

    private void UpdateMusicsVolume()
    {
        _menuMusic.Update();
        _inGameLoopMusic.Update();
    }

    private float MusicVolume
    {
        get
        {
            return Valbezo.SystemAudio.GetMusicVolume();
        }
    }

    private class FadeMusicProcess
    {
#region Locals
        private float _startVolume = 1.0f;
        private float _aimedVolume;
        private float _duration = 1.0f;
        private Music _music;

        private float _timer;     // [0; _duration]
#endregion
        public FadeMusicProcess(Music music, float startVolume, float aimedVolume, float duration)
        {
            _music = music;
            _aimedVolume = aimedVolume;
            _duration = duration;
            _startVolume = startVolume;
            // The ratio is set at once so the track plays at the start volume before the first
            // update. A stopped source is started so that a fade-in can be heard.
            _music.Ratio = startVolume;
            _timer = 0;

            if (_music.Source != null && !_music.Source.isPlaying)
            {
                _music.Source.Play();
            }
        }

        public FadeMusicProcess(Music music, float aimedVolume, float duration)
        {
            _music = music;
            _aimedVolume = aimedVolume;
            _duration = duration;
            _startVolume = _music.Ratio;
            _timer = 0;

            if (!_music.Source.isPlaying)
            {
                _music.Source.Play();
            }
        }

        /// <summary>
        /// Returns true if it has finished, false otherwise.
        /// </summary>
        public bool Update(float deltaTime)
        {
            _timer += deltaTime;
            // Example: duration 2 with 0.5-second frames gives lerp factors 0.25, 0.5, 0.75 and 1.
            // The fourth call returns true, and the caller then removes the fade.
            bool finished = _timer >= _duration;

            float ratio = Mathf.Clamp01(_timer / _duration);

            _music.Ratio = Mathf.Lerp(_startVolume, _aimedVolume, ratio);

            // A fade that reaches zero stops the source. Because Stop resets playback, the next
            // fade's constructor replays the track from the start.
            if (_music.Source != null && _music.Ratio == 0.0f)
            {
                // To avoid useless computation
                _music.Source.Stop();
            }

            return finished;
        }
    }
}
