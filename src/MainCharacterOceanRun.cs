using UnityEngine;

/// <summary>
/// The runner.
/// </summary>
public class MainCharacterOceanRun : MonoBehaviour
{
    /// <summary>
    /// Set from the debug console.
    /// </summary>
    public bool DebugImmortal
    {
        get;
        set;
    }
}
