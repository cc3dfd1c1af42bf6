/*
 * Keeps the transition kind chosen for the next stage change, Default until set, and publishes
 * itself as the shared instance when it wakes.
 */
using UnityEngine;

/// <summary>
/// Holds the kind of transition for the next stage change.
/// </summary>
public class MenuTransitionManager : MonoBehaviour
{
    public enum EMenuTransition
    {
        Default,
        Fast
    }

    #region Instance
    /// <summary>
    /// Null until Awake runs.
    /// </summary>
    private static MenuTransitionManager _instance = null;
    public static MenuTransitionManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    public EMenuTransition CurrentTransition
    {
        get;
        private set;
    }

    public void SetTransition(EMenuTransition transition)
    {
        CurrentTransition = transition;
    }

    private void Awake()
    {
        _instance = this;
    }
}
