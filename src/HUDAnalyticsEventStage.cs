using HighLevelFlow;

/// <summary>
/// The overlay that lists analytics events, all of them or the progress ones.
/// </summary>
public class HUDAnalyticsEventStage : MenuStage
{
    public enum EEventFilter
    {
        ALL,
        PROGRESS
    }

    #region Instance
    private static HUDAnalyticsEventStage _instance = null;
    public static HUDAnalyticsEventStage Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    public EEventFilter CurrentFilter
    {
        get;
        set;
    }

    private void Awake()
    {
        _instance = this;
    }
}
