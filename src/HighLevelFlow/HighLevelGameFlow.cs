using Valbezo;

namespace HighLevelFlow
{
    /// <summary>
    /// The player's progress per level (objectives collected, best score), kept in the user save.
    /// </summary>
    public static class HighLevelGameFlow
    {
        public const string AnalyticsAdsDisplayInterstitial = "AdsDisplayInterstitial";

        public static int GetNumberOfObjectivesCollected(int level)
        {
            return UserSettingsSystem.CurrentSave.GetStoredInt(EEnvDict.Gameplay, ObjectivesKey(level), 0);
        }

        /// <summary>
        /// Returns the new count.
        /// </summary>
        public static int CollectObjective(int level)
        {
            int collected = GetNumberOfObjectivesCollected(level) + 1;
            UserSettingsSystem.CurrentSave.SetStoredValue(EEnvDict.Gameplay, ObjectivesKey(level), collected);
            return collected;
        }

        public static int GetBestScore(int level)
        {
            return UserSettingsSystem.CurrentSave.GetStoredInt(EEnvDict.Gameplay, BestScoreKey(level), 0);
        }

        public static void SetBestScoreIfActuallyBetter(int level, int score)
        {
            if (score > GetBestScore(level))
            {
                UserSettingsSystem.CurrentSave.SetStoredValue(EEnvDict.Gameplay, BestScoreKey(level), score);
            }
        }

        /// <summary>
        /// The key the debug console's SetProgression writes too.
        /// </summary>
        private static string ObjectivesKey(int level)
        {
            return "level" + level + "NumberOfPiecesCollected";
        }

        private static string BestScoreKey(int level)
        {
            return "level" + level + "BestScore";
        }
    }
}
