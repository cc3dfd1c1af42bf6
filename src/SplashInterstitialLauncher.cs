/*
 * Shows one interstitial ad on the first stage entry, but only if a NoAdsItem exists and is not
 * owned. Later entries skip it.
 */
using HighLevelFlow;

/// <summary>
/// Display it only if ads are (or were) activated.
/// </summary>
public class SplashInterstitialLauncher : MenuStageComponent
{
    bool _firstEnterStage = true;

    public override void OnEnterStage()
    {
        if (_firstEnterStage)
        {
            Valbezo.GameItem noAdsItem = Valbezo.Shop.Instance.GetGameItem("NoAdsItem");
            if (noAdsItem != null && !noAdsItem.IsOwned)
            {
                Valbezo.Ads.Instance.ShowInterstitial(string.Empty, HighLevelFlow.HighLevelGameFlow.AnalyticsAdsDisplayInterstitial);
            }
        }
        // The flag is cleared on every entry, so a skipped first entry never retries.
        _firstEnterStage = false;
    }
}
