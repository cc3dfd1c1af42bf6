/*
 * Drives the debug console by typed command strings and checks the game state each command leaves
 * behind: objective counts per level, the save file, pending friend requests, the analytics
 * overlay, sound reverb and runner immortality. Each test gets a console from Program.Start, on
 * the scene that the GameTest base constructor has just reset, so commands from one test never
 * carry into another. StartTests covers the same start through Program.Run with typed input, and
 * the system that creates a console from a prefab.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HighLevelFlow;
using UnityEngine;
using Valbezo;
using Xunit;

/// <summary>
/// The debug console as the start makes it, through DebugConsoleSystem, over the start's scene.
/// </summary>
public class DebugConsoleTests : GameTest
{
    private readonly DebugConsole _console;

    public DebugConsoleTests()
    {
        // xUnit builds a new instance per test, so each test works on a console made after
        // GameTest has cleared the scene and the save.
        _console = Program.Start();
    }

    [Fact]
    public void SetProgression_WritesTheLevels_AndAnUnparsableArgumentWritesNothing()
    {
        _console.ExecuteCommand("SetProgression 3 2");
        _console.ExecuteCommand("SetProgression x 1");
        _console.ExecuteCommand("SetProgression 1 y");

        // The expected array reads as follows: "3 2" fills levels 0 to 2 with 4 objectives and
        // sets level 3 to 2, and the two commands whose first or second argument does not parse
        // leave every level as it was.
        Assert.Equal(new[] { 4, 4, 4, 2, 0, 0, 0 }, Enumerable.Range(0, 7).Select(HighLevelGameFlow.GetNumberOfObjectivesCollected));
    }

    [Fact]
    public void UnLockEpisode_StoresInAppInTheSaveFile()
    {
        _console.ExecuteCommand("UnLockEpisode 2");

        Assert.Contains("\"Gameplay.episode2UnlockedType\": \"InApp\"", File.ReadAllText(UserSettingsSystem.SaveFilePath));
    }

    [Fact]
    public void TestFbRequestForHelp_FillsTheRequests_AndTestRewards_OpensTheRewardPopup()
    {
        _console.ExecuteCommand("TestFbRequestForHelp");
        _console.ExecuteCommand("TestRewards");

        // Both checks compare against the same three sample ids, so TestRewards must hand the
        // reward popup the ids that TestFbRequestForHelp queued.
        List<string> sampleIds = new List<string> { "100000001", "100000002", "100000003" };
        Assert.Equal(sampleIds, EpisodeUnlockAppRequests.Instance.PendingRequests);
        Assert.Equal(sampleIds, Object.FindObjectOfType<HUDPlayStage>().RewardedFriendIds);
    }

    [Fact]
    public void TheAnalyticsOverlay_ShowsSwitchesFilterAndHides()
    {
        HUDAnalyticsEventStage overlay = HUDAnalyticsEventStage.Instance;

        _console.ExecuteCommand("ToggleAnalyticsEvents");
        Assert.True(overlay.Active);
        Assert.Equal(HUDAnalyticsEventStage.EEventFilter.ALL, overlay.CurrentFilter);
        // Showing the overlay also switches menu transitions to Fast.
        Assert.Equal(MenuTransitionManager.EMenuTransition.Fast, MenuTransitionManager.Instance.CurrentTransition);

        // With the overlay already showing ALL, the progress toggle switches the filter rather
        // than hiding; only a second press while on PROGRESS hides it.
        _console.ExecuteCommand("ToggleAnalyticsProgressEvents");
        Assert.True(overlay.Active);
        Assert.Equal(HUDAnalyticsEventStage.EEventFilter.PROGRESS, overlay.CurrentFilter);

        _console.ExecuteCommand("ToggleAnalyticsProgressEvents");
        Assert.False(overlay.Active);

        _console.ExecuteCommand("ToggleAnalyticsEvents");
        _console.ExecuteCommand("HideAnalyticsEvents");
        Assert.False(overlay.Active);
    }

    [Fact]
    public void DisableSoundEffects_TogglesTheReverbOfPlayingAndNewSounds_AndMainCharImmortal_TheRunner()
    {
        // A ten-second clip keeps this source playing while the command runs, so the check covers
        // sounds already playing as well as ones started afterwards.
        AudioSource playing = OceanRunSoundManager.Instance.PlaySound(new AudioClip { length = 10f });

        _console.ExecuteCommand("DisableSoundEffects");
        AudioSource started = OceanRunSoundManager.Instance.PlaySound(new AudioClip { length = 10f });
        Assert.False(playing.GetComponent<AudioReverbFilter>().enabled || started.GetComponent<AudioReverbFilter>().enabled);

        _console.ExecuteCommand("DisableSoundEffects");
        Assert.True(playing.GetComponent<AudioReverbFilter>().enabled);

        _console.ExecuteCommand("MainCharImmortal");
        Assert.True(InGameStageOceanRun.Instance.MainCharacter.DebugImmortal);
    }
}

public class StartTests : GameTest
{
    private class Marker : MonoBehaviour
    {
    }

    [Fact]
    public void TheStart_StoresTheTypedCommandsInTheSaveFile()
    {
        // Load rereads the file just written, so the later check shows the typed command reached
        // the save file and not just memory.
        Program.Run(new StringReader("SetProgression 2 1\n"));

        UserSettingsSystem.Load();
        Assert.Equal(1, HighLevelGameFlow.GetNumberOfObjectivesCollected(2));
    }

    [Fact]
    public void DebugConsoleSystem_IsEnabledByTheBuildConfig_AndInstantiatesACopyOfThePrefab()
    {
        DebugConsoleSystem.Instance.Initialize(null);
        // The Marker lets the lookup below find the instance; the test expects that Marker to sit
        // on an object other than the prefab, so the system must make a copy rather than use the
        // prefab itself.
        GameObject prefab = Program.Inactive("Prefab");
        prefab.AddComponent<Marker>();

        DebugConsoleSystem.Instance.InstantiateDebugConsole(prefab.AddComponent<DebugConsole>());
        // A null prefab is passed as well, and the test fails if that call throws.
        DebugConsoleSystem.Instance.InstantiateDebugConsole(null);

        Assert.True(DebugConsoleSystem.Instance.IsEnable);
        Marker copy = Object.FindObjectOfType<Marker>();
        Assert.NotSame(prefab, copy.gameObject);
        Assert.NotNull(copy.GetComponent<DebugConsole>());
    }
}
