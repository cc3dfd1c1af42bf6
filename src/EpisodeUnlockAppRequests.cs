using System.Collections.Generic;

/// <summary>
/// The friends' pending requests to help unlock an episode.
/// </summary>
public class EpisodeUnlockAppRequests
{
    private EpisodeUnlockAppRequests() {}

    private static EpisodeUnlockAppRequests _instance = null;
    public static EpisodeUnlockAppRequests Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EpisodeUnlockAppRequests();
            }
            return _instance;
        }
    }

    private List<string> _pendingRequests = new List<string>();

    /// <summary>
    /// The ids of the friends who sent them.
    /// </summary>
    public List<string> PendingRequests
    {
        get
        {
            return _pendingRequests;
        }
    }

    public void FillRequestForDebug()
    {
        _pendingRequests.Clear();
        _pendingRequests.AddRange(new[] { "100000001", "100000002", "100000003" });
        ValbezoDebug.Log("[EpisodeUnlockAppRequests] " + _pendingRequests.Count + " pending help requests");
    }
}
