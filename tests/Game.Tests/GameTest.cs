using System;
using System.IO;
using UnityEngine;
using Valbezo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, with audio enabled at full volume, an empty save, no Facebook and no ad
/// shown yet; the objects are made as the start makes them.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("GameTests").FullName;
    }

    protected GameTest()
    {
        Host.Clear();
        SystemAudio.Initialize(null);
        SystemAudio.SetMusicVolume(1f);
        SystemAudio.SetSoundVolume(1f);
        File.Delete(UserSettingsSystem.SaveFilePath);
        UserSettingsSystem.Load();
        FacebookSystem.Instance.IsEnabled = false;
        Ads.Instance.ShownInterstitials.Clear();
    }

    protected static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            Host.RunFrame(deltaTime);
        }
    }

    /// <summary>
    /// A component on an object of its own, with its serialized fields set before it wakes.
    /// </summary>
    protected static T Make<T>(params object[] fields) where T : Component
    {
        return Program.Activate(Program.AddComponent<T>(Program.Inactive(typeof(T).Name), fields));
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(new[] { expected.x, expected.y, expected.z }, new[] { actual.x, actual.y, actual.z }, (a, b) => Math.Abs(a - b) < 0.01f);
    }

    protected static void Near(Quaternion expected, Quaternion actual)
    {
        Assert.Equal(new[] { expected.x, expected.y, expected.z, expected.w }, new[] { actual.x, actual.y, actual.z, actual.w }, (a, b) => Math.Abs(a - b) < 0.001f);
    }
}
