/*
 * Pushes each listed clip's volume ratio into SystemAudio once audio is enabled: in Start if it
 * already is, otherwise Update polls each frame until it is, then applies the list.
 */
using System.Collections.Generic;
using Valbezo;
using UnityEngine;

public class AudioClipVolumeSettings : MonoBehaviour
{
    [SerializeField]
    private List<VolumeSettings> _volumeSettingsList = null;

    bool _waitSystemAudioInit = false;

    private void Initialize()
    {
        foreach (VolumeSettings volume in _volumeSettingsList)
        {
            SystemAudio.SetClipVolumeRatio(volume.Clip, volume.VolumeRatio);
        }
    }

    private void Start()
    {
        if (SystemAudio.IsEnable)
        {
            Initialize();
        }
        else
        {
            _waitSystemAudioInit = true;
        }
    }

    private void Update()
    {
        if (_waitSystemAudioInit && SystemAudio.IsEnable)
        {
            Initialize();
            // Clearing the flag makes the ratios apply only once, not on every later frame.
            _waitSystemAudioInit = false;
        }
    }

    [System.Serializable]
    private class VolumeSettings
    {
        public AudioClip Clip;
        public float VolumeRatio = 1.0f;
    }
}
