/*
 * Lends pooled AudioSources out for sound effects, attaches each to a target transform, keeps it
 * in an active list, and on FixedUpdate returns finished ones to the pool. Next to these it drives
 * two serialized ambiance sources, a normal one and a torpedo one, with their own play, stop,
 * pause and resume rules. OnPause and OnResume act on both the active sounds and the ambiances,
 * and the SoundEffectEnabled switch turns the reverb filter on or off for current and future
 * sounds. Awake must run before any PlaySound call, because it starts the pool and creates the
 * active list.
 */
using UnityEngine;
using Valbezo;
using HighLevelFlow;
using System.Collections.Generic;

/// <summary>
/// OceanRun Sound manager. Keep reference on audio sources.
/// DO NOT GET NEW AUDIO SOURCE
/// </summary>
public class OceanRunSoundManager : MonoBehaviour
{
    #region Instance
    private static OceanRunSoundManager _instance = null;
    public static OceanRunSoundManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    #region Inspector
    [SerializeField]
    private Pool _audioSourcePool = null;
    [SerializeField]
    private AudioListener _listener = null;
    /// <summary>
    /// Holds the sources currently lent out by the pool; it is null until Awake creates it.
    /// </summary>
    private List<AudioSource> _activesSound = null;

    // Ambiances
    [SerializeField]
    private AudioSource _ambianceNormalAudioSource = null;
    [SerializeField]
    private AudioSource _ambianceTorpedoAudioSource = null;
    /// <summary>
    /// Set only when the torpedo ambiance was playing at pause time, so ResumeAmbiance restarts it
    /// only in that case.
    /// </summary>
    private bool _torpedoAmbiancePause = false;
    #endregion

    #region Locals
    private bool _soundEffectEnabled = true;
    #endregion

    #region Settings
    [SerializeField]
    private float _allSoundVolumeRatio = 0.5f;
    #endregion

    #region Interface
    public bool SoundEffectEnabled
    {
        get
        {
            return _soundEffectEnabled;
        }

        // Stores the value for sounds started later and applies it at once to every sound already
        // in the active list.
        set
        {
            _soundEffectEnabled = value;
            EnableSoundEffectsOnAllSounds(value);
        }
    }

    /// <summary>
    /// Overloads without a Transform attach the sound to the listener's transform; overloads
    /// without loop or pitch use false and 1.0.
    /// </summary>
    public AudioSource PlaySound(AudioClip clipToPlay, bool loop)
    {
        return PlaySound(clipToPlay, _listener.transform, loop, 1.0f);
    }

    public AudioSource PlaySound(AudioClip clipToPlay)
    {
        return PlaySound(clipToPlay, _listener.transform, false, 1.0f);
    }

    public AudioSource PlaySound(AudioClip clipToPlay, float pitch)
    {
        return PlaySound(clipToPlay, _listener.transform, false, pitch);
    }

    public AudioSource PlaySound(AudioClip clipToPlay, Transform tr, bool loop)
    {
        return PlaySound(clipToPlay, tr, loop, 1.0f);
    }

    public AudioSource PlaySound(AudioClip clipToPlay, Transform tr)
    {
        return PlaySound(clipToPlay, tr, false, 1.0f);
    }

    public AudioSource PlaySound(AudioClip clipToPlay, Transform tr, float pitch)
    {
        return PlaySound(clipToPlay, tr, false, pitch);
    }

    /// <summary>
    /// The starting volume multiplies three factors: with a clip ratio of 1, a sound volume of 0.8
    /// and the default ratio of 0.5, the source starts at 0.4.
    /// </summary>
    public AudioSource PlaySound(AudioClip clipToPlay, Transform tr, bool loop, float pitch)
    {
        GameObject newInstance = _audioSourcePool.GetInstance();

        // Returns null when the pool has no instance or it lacks an AudioSource.
        if (newInstance == null) return null;

        AudioSource newAudioSrc = newInstance.GetComponent<AudioSource>();

        if (newAudioSrc == null) return null;

        _activesSound.Add(newAudioSrc);

        newAudioSrc.loop = loop;
        newAudioSrc.clip = clipToPlay;
        newAudioSrc.pitch = pitch;

        // Global effect volume ratio applies here; UpdateAudioSourceVolume leaves it out.
        newAudioSrc.volume = SystemAudio.GetClipVolumeRatio(clipToPlay) * SystemAudio.GetSoundVolume() * _allSoundVolumeRatio;

        // Parented to the target so the sound follows it; CheckActiveSound reparents it back
        // before disposal.
        newInstance.transform.parent = tr;
        newInstance.transform.localPosition = Vector3.zero;

        EnableSoundEffects(newInstance, _soundEffectEnabled);

        newAudioSrc.Play();

        return newAudioSrc;
    }
    #endregion

    #region Methods Locals
    private void EnableSoundEffectsOnAllSounds(bool enabled)
    {
        foreach (AudioSource source in _activesSound)
        {
            EnableSoundEffects(source.gameObject, enabled);
        }
    }

    private void EnableSoundEffects(GameObject source, bool enabled)
    {
        // So far, just reverb effect is used
        AudioReverbFilter reverbFilter = source.GetComponent<AudioReverbFilter>();
        // Every pooled source must carry an AudioReverbFilter, or this throws.
        reverbFilter.enabled = enabled;
    }

    private void UpdateAmbianceVolume()
    {
        UpdateAudioSourceVolume(_ambianceNormalAudioSource);
        UpdateAudioSourceVolume(_ambianceTorpedoAudioSource);
    }

    private void PlayAmbianceNormal()
    {
        // Returns early when unassigned or already playing, so calling StartLevel again does not
        // restart the clip from its beginning.
        if (_ambianceNormalAudioSource == null || _ambianceNormalAudioSource.isPlaying)
        {
            return;
        }

        _ambianceNormalAudioSource.Play();
        UpdateAudioSourceVolume(_ambianceNormalAudioSource);
    }

    private void PlayTorpedoAmbiance()
    {
        if (_ambianceTorpedoAudioSource == null || _ambianceTorpedoAudioSource.isPlaying)
        {
            return;
        }

        _ambianceTorpedoAudioSource.Play();
        UpdateAudioSourceVolume(_ambianceTorpedoAudioSource);
    }

    private void StopTorpedoAmbiance()
    {
        if (_ambianceTorpedoAudioSource == null || !_ambianceTorpedoAudioSource.isPlaying)
        {
            return;
        }

        _ambianceTorpedoAudioSource.Stop();
    }

    /// <summary>
    /// Only the torpedo ambiance is stopped here; the normal ambiance keeps playing.
    /// </summary>
    private void StopAmbiance()
    {
        if (_ambianceTorpedoAudioSource != null && _ambianceTorpedoAudioSource.isPlaying)
        {
            _ambianceTorpedoAudioSource.Stop();
            // Clears the pause flag so a later resume does not restart a stopped torpedo ambiance.
            _torpedoAmbiancePause = false;
        }
    }

    private void PauseAmbiance()
    {
        if (_ambianceNormalAudioSource != null && _ambianceNormalAudioSource.isPlaying)
        {
            _ambianceNormalAudioSource.Pause();
        }

        if (_ambianceTorpedoAudioSource != null && _ambianceTorpedoAudioSource.isPlaying)
        {
            _ambianceTorpedoAudioSource.Pause();
            _torpedoAmbiancePause = true;
        }
    }
    
    /// <summary>
    /// The normal ambiance is played again unconditionally, while the torpedo ambiance depends on
    /// the flag set in PauseAmbiance.
    /// </summary>
    private void ResumeAmbiance()
    {
        if (_ambianceNormalAudioSource != null)
        {
            // The normal ambiance resumes even if it was not playing before the pause.
            _ambianceNormalAudioSource.Play();
        }

        if (_torpedoAmbiancePause && _ambianceTorpedoAudioSource != null)
        {
            _ambianceTorpedoAudioSource.Play();
            _torpedoAmbiancePause = false;
        }
    }

    /// <summary>
    /// Returns finished sounds to the pool; a paused source also reports not playing and is
    /// reclaimed. A source destroyed with its target is dropped.
    /// </summary>
    private void CheckActiveSound()
    {
        // RemoveAll allows entries to be dropped while they are checked, and the predicate also
        // returns each finished source to the pool as it goes.
        _activesSound.RemoveAll(audioSrc =>
        {
            if (audioSrc == null) return true;

            if (!audioSrc.isPlaying)
            {
                // Reparenting to the manager first detaches the pooled object from its target, so
                // destroying the target later does not destroy the pooled object with it.
                audioSrc.transform.parent = transform;
                _audioSourcePool.DisposeInstance(audioSrc.gameObject);
                return true;
            }

            return false;
        });
    }

    private void UpdateAudioSourceVolume(AudioSource source)
    {
        if (source != null)
        {
            source.volume = SystemAudio.GetSoundVolume() * SystemAudio.GetClipVolumeRatio(source.clip);
        }
    }

    private void UpdateAllSoundsVolume()
    {
        foreach (AudioSource source in _activesSound)
        {
            UpdateAudioSourceVolume(source);
        }

        UpdateAmbianceVolume();
    }

    #endregion

    #region Public Methods
    public void OnPause()
    {
        foreach (AudioSource source in _activesSound)
        {
            source.Pause();
        }

        PauseAmbiance();
    }

    public void OnResume()
    {
        foreach (AudioSource source in _activesSound)
        {
            source.Play();
        }

        ResumeAmbiance();
    }

    public void StartLevel()
    {
        PlayAmbianceNormal();
    }

    /// <summary>
    /// Every active sound is stopped, reparented to the manager and returned to the pool; the list
    /// is cleared only after the loop, since a foreach cannot remove from the list it is walking.
    /// </summary>
    public void OnExitScene()
    {
        foreach (AudioSource source in _activesSound)
        {
            source.Stop();
            source.transform.parent = transform;
            _audioSourcePool.DisposeInstance(source.gameObject);
        }

        _activesSound.Clear();
    }
    #endregion

    #region Unity Methods
    void Awake()
    {
        _instance = this;

        // Init List
        _audioSourcePool.Start(this.gameObject, Pool.DeactivateBasicFunction, Pool.ActivateBasicFunction, Pool.DeactivateBasicFunction);
        _activesSound = new List<AudioSource>();
    }

	void FixedUpdate () 
    {
        // Skips the check entirely while no sound is lent out.
        if (_activesSound.Count > 0)
        {
            CheckActiveSound();
        }
	}
    #endregion

    /// <summary>
    /// The boost ambiance uses the torpedo ambiance source; calling this while it already plays
    /// does nothing.
    /// </summary>
    public void StartBoostAmbiance()
    {
        PlayTorpedoAmbiance();
    }

    public void StopBoostAmbiance()
    {
        StopTorpedoAmbiance();
    }
}
