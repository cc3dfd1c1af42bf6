/*
 * The in-game stage, which holds the runner and the level list set as serialized fields, and which
 * on Awake publishes itself as the shared instance and numbers each level by its place in the
 * list.
 */
using System.Collections.Generic;
using HighLevelFlow;
using UnityEngine;

/// <summary>
/// The in-game stage: the runner and the levels, each told its index.
/// </summary>
public class InGameStageOceanRun : MenuStage
{
    #region Instance
    /// <summary>
    /// Stays null until this stage's Awake runs.
    /// </summary>
    private static InGameStageOceanRun _instance = null;
    public static InGameStageOceanRun Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    #region Inspector
    [SerializeField]
    private MainCharacterOceanRun _mainCharacter = null;
    [SerializeField]
    private List<LevelData> _levels = new List<LevelData>();
    #endregion

    public bool Paused
    {
        get;
        set;
    }

    public MainCharacterOceanRun MainCharacter
    {
        get
        {
            return _mainCharacter;
        }
    }

    public int TotalNumberOfLevels
    {
        get
        {
            return _levels.Count;
        }
    }

    private void Awake()
    {
        _instance = this;
        // Rewritten on every Awake, in list order: with six levels, the indices run 0 to 5.
        for (int i = 0; i < _levels.Count; i++)
        {
            _levels[i].LevelIndex = i;
        }
    }
}
