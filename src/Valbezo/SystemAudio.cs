using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valbezo
{
    /// <summary>
    /// The audio settings: music and sound volumes, and a volume ratio per clip. Disabled until initialized.
    /// </summary>
    public static class SystemAudio
    {
        private static float _musicVolume = 1.0f;
        private static float _soundVolume = 1.0f;
        private static Dictionary<AudioClip, float> _clipVolumeRatios = new Dictionary<AudioClip, float>();

        public static bool IsEnable
        {
            get;
            private set;
        }

        public static void Initialize(Action callback)
        {
            IsEnable = true;
            if (callback != null)
            {
                callback();
            }
        }

        public static float GetMusicVolume()
        {
            return _musicVolume;
        }

        public static void SetMusicVolume(float volume)
        {
            _musicVolume = volume;
        }

        public static float GetSoundVolume()
        {
            return _soundVolume;
        }

        public static void SetSoundVolume(float volume)
        {
            _soundVolume = volume;
        }

        /// <summary>
        /// 1 for a clip that has no ratio, and for no clip.
        /// </summary>
        public static float GetClipVolumeRatio(AudioClip clip)
        {
            float ratio;
            return clip != null && _clipVolumeRatios.TryGetValue(clip, out ratio) ? ratio : 1.0f;
        }

        public static void SetClipVolumeRatio(AudioClip clip, float ratio)
        {
            _clipVolumeRatios[clip] = ratio;
        }
    }
}
