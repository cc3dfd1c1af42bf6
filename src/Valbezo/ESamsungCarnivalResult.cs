/*
 * How a carnival driver call ended, as passed to its callback.
 */
namespace Valbezo
{
    public enum ESamsungCarnivalResult
    {
        Success,
        Error
    }
}
