/*
 * Debug console commands that rewrite saved level progress, unlock episodes, open test popups and
 * toggle the analytics overlay, sound effects and player immortality. Every public method takes
 * the console's raw object[] arguments. SetProgression parses two integers and then writes
 * NumberOfPiecesCollected values in three passes: levels before the given level, the given level,
 * and the levels after it.
 */
using UnityEngine;
using System.Collections.Generic;
using Valbezo;

public class DebugConsoleOceanRunCheats : MonoBehaviour
{
    public void SetProgression(object[] args)
    {
        int oldLevelMax;
        // Both arguments are read through ToString, so an array with fewer than two entries throws
        // before either parse runs.
        if (!int.TryParse(args[0].ToString(), out oldLevelMax))
        {
            ValbezoDebug.LogError("[DebugConsoleCheats] unable to parse args[0] : " + args[0]);
            return;
        }

        int numberOfpieces;
        if (!int.TryParse(args[1].ToString(), out numberOfpieces))
        {
            ValbezoDebug.LogError("[DebugConsoleCheats] unable to parse args[1] : " + args[1]);
            return;
        }

        // now update the saved data to that new state
        for (int currentLevelIndex = 0; currentLevelIndex < oldLevelMax && currentLevelIndex <= InGameStageOceanRun.Instance.TotalNumberOfLevels; currentLevelIndex++)
        {
            // update the old UpToThisLevel levels
            UserSettingsSystem.CurrentSave.SetStoredValue(EEnvDict.Gameplay, "level" + currentLevelIndex + "NumberOfPiecesCollected", 4);
        }
        // set the "UpToThisLevel"+1 to next level to numberOfpieces
        if (oldLevelMax <= InGameStageOceanRun.Instance.TotalNumberOfLevels)
        {
            // Example with args "3","2" and 10 levels: levels 0 to 2 get 4 pieces, level 3 gets 2,
            // and levels 4 to 10 get 0. This write is skipped when oldLevelMax is past the last
            // level.
            UserSettingsSystem.CurrentSave.SetStoredValue(EEnvDict.Gameplay, "level" + oldLevelMax + "NumberOfPiecesCollected", numberOfpieces);
        }

        // set the other level to 0
        for (int currentLevelIndex = oldLevelMax + 1; currentLevelIndex <= InGameStageOceanRun.Instance.TotalNumberOfLevels; currentLevelIndex++)
        {
            // Resetting later levels to zero means a lower setting also undoes progress saved
            // beyond it.
            UserSettingsSystem.CurrentSave.SetStoredValue(EEnvDict.Gameplay, "level" + currentLevelIndex + "NumberOfPiecesCollected", 0);
        }
    }

    public void UnLockEpisode(object[] args)
    {
        // args[0] goes into the key as text with no parsing, so any value is stored as given.
        UserSettingsSystem.CurrentSave.SetStoredValue(EEnvDict.Gameplay
            , "episode" + args[0].ToString() + "UnlockedType"
            , "InApp");
    }

    public void TestFbRequestForHelp(object[] args)
    {
        EpisodeUnlockAppRequests.Instance.FillRequestForDebug();
    }

    public void TestRewards(object[] args)
    {
        HUDPlayStage hud = GameObject.FindObjectOfType<HUDPlayStage>();
        // FindObjectOfType returns the first active HUDPlayStage in the scene, and the popup is
        // opened with three hard-coded ids.
        hud.OpenPopupFbHelpReward(new List<string>{"100000001","100000002","100000003"});
    }

    public void ToggleAnalyticsEvents(object[] args)
    {
        SetAnalyticsFilterOrHideIfFilterIsIdentical(HUDAnalyticsEventStage.EEventFilter.ALL);
    }

    public void ToggleAnalyticsProgressEvents(object[] args)
    {
        SetAnalyticsFilterOrHideIfFilterIsIdentical(HUDAnalyticsEventStage.EEventFilter.PROGRESS);
    }

    /// <summary>
    /// Works as a toggle. A hidden stage is opened. A shown stage switches to the requested filter,
    /// or is hidden if that filter is already shown. Both entering and leaving set a fast menu
    /// transition first.
    /// </summary>
    private void SetAnalyticsFilterOrHideIfFilterIsIdentical(HUDAnalyticsEventStage.EEventFilter eFilter)
    {
        HUDAnalyticsEventStage analyticsEventStage = HUDAnalyticsEventStage.Instance;
        if (analyticsEventStage != null)
        {
            if (analyticsEventStage.Active)
            {
                if (analyticsEventStage.CurrentFilter != eFilter)
                {
                    analyticsEventStage.CurrentFilter = eFilter;
                }
                else // Hide
                {
                    MenuTransitionManager.Instance.SetTransition(MenuTransitionManager.EMenuTransition.Fast);
                    analyticsEventStage.LeaveStage();
                }
            }
            else
            {
                MenuTransitionManager.Instance.SetTransition(MenuTransitionManager.EMenuTransition.Fast);
                analyticsEventStage.EnterStage();
            }
        }
    }

    public void HideAnalyticsEvents(object[] args)
    {
        HUDAnalyticsEventStage analyticsEventStage = HUDAnalyticsEventStage.Instance;
        // Unlike the toggle, this can only hide, and it does nothing when the stage is missing or
        // already inactive.
        if (analyticsEventStage != null && analyticsEventStage.Active)
        {
            MenuTransitionManager.Instance.SetTransition(MenuTransitionManager.EMenuTransition.Fast);
            analyticsEventStage.LeaveStage();
        }
    }

    public void DisableSoundEffects(object[] args)
    {
        // Each call flips the flag, so two calls restore the previous state.
        OceanRunSoundManager.Instance.SoundEffectEnabled = !OceanRunSoundManager.Instance.SoundEffectEnabled;
    }

    public void MainCharImmortal(object[] args)
    {
        InGameStageOceanRun.Instance.MainCharacter.DebugImmortal = !InGameStageOceanRun.Instance.MainCharacter.DebugImmortal;
    }
}
