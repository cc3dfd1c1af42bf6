using UnityEngine;
using Valbezo;
using Xunit;

public class AudioClipVolumeSettingsTests : GameTest
{
    [Fact]
    public void TheRatiosReachTheAudioSystemAtStart_OrOnTheFirstUpdateAfterItIsEnabled()
    {
        AudioClip early = new AudioClip();
        AudioClip late = new AudioClip();
        // The ratio 0.5 is expected to reach SystemAudio after the first frame.
        Make<AudioClipVolumeSettings>("_volumeSettingsList", Program.VolumeSettingsList(early, 0.5f));
        Frames(1);
        Assert.Equal(0.5f, SystemAudio.GetClipVolumeRatio(early));

        // With the audio system switched off, the second settings object cannot pass on its ratio,
        // so the late clip still reads the default ratio of 1.
        typeof(SystemAudio).GetProperty("IsEnable").SetValue(null, false);
        Make<AudioClipVolumeSettings>("_volumeSettingsList", Program.VolumeSettingsList(late, 0.25f));
        Frames(1);
        Assert.Equal(1f, SystemAudio.GetClipVolumeRatio(late));

        // Once the system is initialized, the next frame's update delivers the waiting 0.25.
        SystemAudio.Initialize(null);
        Frames(1);
        Assert.Equal(0.25f, SystemAudio.GetClipVolumeRatio(late));
    }
}

public class MusicManagerTests : GameTest
{
    [Fact]
    public void TheMenuMusicFadesIn_ThenCrossfadesToTheGame_AndPauseFadesItDown()
    {
        AudioClip menuClip = new AudioClip { length = 100f };
        SystemAudio.SetClipVolumeRatio(menuClip, 0.5f);
        SystemAudio.SetMusicVolume(0.8f);
        AudioSource menu = Program.Source("Menu", menuClip);
        AudioSource inGame = Program.Source("InGame", new AudioClip { length = 100f });
        MusicManager music = Make<MusicManager>("_menuMusicAudioSource", menu, "_inGameMusicLoopAudioSource", inGame);

        music.OnMenuEnter();
        Frames(1, 0.25f);
        // The target level is the music volume 0.8 times the clip ratio 0.5, which is 0.4. After
        // 0.25 s the menu music is expected at half of that, 0.2.
        Assert.Equal(0.8f * 0.5f * 0.5f, menu.volume, 4);
        Frames(1, 0.25f);
        Assert.Equal(0.8f * 0.5f, menu.volume, 4);

        music.OnInGameEnter();
        // Eight frames give 2 s. By then the crossfade has stopped the menu music, and the game
        // music has reached the full 0.8, since its clip has no ratio set.
        Frames(8, 0.25f);
        Assert.False(menu.isPlaying);
        Assert.Equal(0.8f, inGame.volume, 4);

        music.OnPause();
        Frames(4, 0.25f);
        // After 1 s of pause the game music is expected at 0.8 × 0.4 = 0.32. The eight frames
        // after resume bring it back to 0.8.
        Assert.Equal(0.8f * 0.4f, inGame.volume, 4);
        music.OnResume();
        Frames(8, 0.25f);
        Assert.Equal(0.8f, inGame.volume, 4);
    }
}

public class OceanRunSoundManagerTests : GameTest
{
    private readonly AudioClip _clip = new AudioClip { length = 1f };
    private readonly AudioSource _ambiance;
    private readonly AudioSource _torpedo;
    private readonly OceanRunSoundManager _manager;

    public OceanRunSoundManagerTests()
    {
        GameObject prefab = Program.Inactive("Sound");
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<AudioReverbFilter>();
        _ambiance = Program.Source("Ambiance", new AudioClip { length = 5f });
        _torpedo = Program.Source("Torpedo", new AudioClip { length = 5f });
        // The pool holds a single copy of the inactive prefab. While that one sound is out, any
        // further PlaySound call is expected to return null.
        _manager = Make<OceanRunSoundManager>(
            "_audioSourcePool", Host.SetField(Host.SetField(new Pool(), "_prefab", prefab), "_count", 1),
            "_listener", new GameObject("Listener", typeof(AudioListener)).GetComponent<AudioListener>(),
            "_ambianceNormalAudioSource", _ambiance,
            "_ambianceTorpedoAudioSource", _torpedo);
    }

    [Fact]
    public void PlaySound_SetsTheVolumeAndParent_AndAnEmptyPoolGivesNull()
    {
        SystemAudio.SetClipVolumeRatio(_clip, 0.5f);
        SystemAudio.SetSoundVolume(0.8f);
        Transform target = new GameObject("Target").transform;

        AudioSource source = _manager.PlaySound(_clip, target);

        // The expected volume is the ratio 0.5 times the sound volume 0.8, times a further factor
        // of 0.5.
        Assert.Equal(0.5f * 0.8f * 0.5f, source.volume, 4);
        Assert.Same(target, source.transform.parent);
        Assert.True(source.isPlaying);
        Assert.Null(_manager.PlaySound(_clip));
    }

    [Fact]
    public void AFinishedSoundGoesBackToThePool_AndOnExitSceneReturnsEverySound()
    {
        _manager.PlaySound(_clip);
        // At 0.5 s the 1 s clip is still playing, so the pool is empty. After two more frames, 1.5
        // s in all, the clip has ended and the source is free again.
        Frames(1, 0.5f);
        Assert.Null(_manager.PlaySound(_clip));
        Frames(2, 0.5f);

        AudioSource looping = _manager.PlaySound(_clip, true);
        Assert.NotNull(looping);
        _manager.OnExitScene();
        Assert.False(looping.isPlaying);
        Assert.NotNull(_manager.PlaySound(_clip));
    }

    [Fact]
    public void ADestroyedTarget_KeepsNoSoundDisposedAtExit_AndItsPlayingSoundLeavesTheActiveSounds()
    {
        GameObject first = new GameObject("First");
        _manager.PlaySound(_clip, first.transform, true);
        _manager.OnExitScene();
        // This only passes if OnExitScene has taken the source away from the target. Otherwise
        // destroying the target would destroy the pooled source with it, and the next PlaySound
        // would fail.
        Object.Destroy(first);

        GameObject second = new GameObject("Second");
        Assert.NotNull(_manager.PlaySound(_clip, second.transform, true));
        Object.Destroy(second);
        // Destroying the target destroys the source that is playing under it. The stub's isPlaying
        // and Stop throw on a destroyed source, so OnExitScene must drop that source rather than
        // touch it.
        Frames(1);
        Assert.Null(Record.Exception(() => _manager.OnExitScene()));
    }

    [Fact]
    public void PauseStopsTheSoundsAndAmbiances_AndResumeRestartsThem()
    {
        _manager.StartLevel();
        _manager.StartBoostAmbiance();
        AudioSource source = _manager.PlaySound(_clip, true);

        _manager.OnPause();
        Assert.False(source.isPlaying || _ambiance.isPlaying || _torpedo.isPlaying);
        _manager.OnResume();
        Assert.True(source.isPlaying && _ambiance.isPlaying && _torpedo.isPlaying);
    }

    [Fact]
    public void TheLevelAmbiancePlays_AndTheBoostAmbianceStartsAndStops()
    {
        // The level ambiance is expected to take the sound volume as it is, 0.5, with no extra
        // factor.
        SystemAudio.SetSoundVolume(0.5f);

        _manager.StartLevel();
        Assert.True(_ambiance.isPlaying);
        Assert.Equal(0.5f, _ambiance.volume);

        _manager.StartBoostAmbiance();
        Assert.True(_torpedo.isPlaying);
        _manager.StopBoostAmbiance();
        Assert.False(_torpedo.isPlaying);
    }
}
