namespace Valbezo
{
    /// <summary>
    /// A prize won in the carnival, waiting to be delivered.
    /// </summary>
    public class SamsungCarnivalPrize
    {
    }
}
