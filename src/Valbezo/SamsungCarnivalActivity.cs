namespace Valbezo
{
    /// <summary>
    /// The carnival's current activity.
    /// </summary>
    public class SamsungCarnivalActivity
    {
    }
}
