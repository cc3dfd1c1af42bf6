using System.Collections.Generic;
using HighLevelFlow;
using UnityEngine;

/// <summary>
/// The in-game HUD, with its popup that rewards the friends who helped.
/// </summary>
public class HUDPlayStage : MenuStage
{
    [SerializeField]
    private GameObject _popupFbHelpReward = null;

    public List<string> RewardedFriendIds
    {
        get;
        private set;
    }

    public void OpenPopupFbHelpReward(List<string> friendIds)
    {
        RewardedFriendIds = friendIds;
        _popupFbHelpReward.SetActive(true);
        ValbezoDebug.Log("[HUDPlayStage] Help reward popup for " + string.Join(", ", friendIds));
    }
}
