namespace Valbezo
{
    /// <summary>
    /// The parts of the user save.
    /// </summary>
    public enum EEnvDict
    {
        Gameplay
    }
}
