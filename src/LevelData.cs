/*
 * Holds one level's settings as a ScriptableObject asset: source sequence assets, time windows for
 * power-ups, objectives and lives, star thresholds and a mood. The first read of Sequences clones
 * every source sequence into an instance list. GetSequence indexes that list and loops back past
 * its end. OnDisable throws the clones away. Objective and score calls go to HighLevelGameFlow
 * with a level index that must be set first; until then they return 0 or do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using HighLevelFlow;

[ComponentLiveVariable("Game.Levels")]
public class LevelData : ScriptableObject
{
	#region Serialized Members
	
	[SerializeField]
	private int _loopIndex;
	
	[SerializeField]
	private List<Sequence> _sequenceList = new List<Sequence>();
	/// <summary>
	/// True once _sequenceInstanceList holds clones of _sequenceList; OnDisable sets it back to
	/// false.
	/// </summary>
	private bool _sequencesAreInstances;
	private List<Sequence> _sequenceInstanceList = new List<Sequence>();
	/// <summary>
	/// -1 means no level index is set; the objective and score methods below check for a negative
	/// value.
	/// </summary>
	private int _levelIndex = -1;
	
	
	[SerializeField]
	private float _powerUpStartTime;
	
	
	[SerializeField]
	private float _powerUpForbiddenDuration = 60f;
	
	
	[SerializeField]
	[LiveVariable]
	private UnityLiveVariableFloat _objectiveStartTime;

	[SerializeField]
	[LiveVariable]
	private UnityLiveVariableFloat _objectiveForbiddenDuration;
	
	[SerializeField]
	private int _nbMaxObjective = 1;
	
	[LiveVariable]
	[SerializeField]
	private UnityLiveVariableFloat _lifeStartTime;

	[SerializeField]
	private float _lifeForbiddenDuration = 120f;

	[SerializeField]
	private EnvironmentMood _mood;
	
	#endregion

	#region Public Methods
	public int LoopIndex
	{
		get { return _loopIndex; }
	}

	public int LevelIndex
	{
		set { _levelIndex = value; }
	}

	public ICollection<Sequence> Sequences
	{
		get
		{
			// Clones are made only on the first read after enabling, so later reads return the
			// same instances.
			if (!_sequencesAreInstances)
			{
				// Instantiate all sequences
				for (var i = 0; i < _sequenceList.Count; i++)
				{
					var sequenceInstance = Instantiate(_sequenceList[i]);
					// Instantiate adds a "(Clone)" suffix to the name, so the source name is
					// copied back.
					sequenceInstance.name = _sequenceList[i].name;
					_sequenceInstanceList.Add(sequenceInstance);
				}
				
				_sequencesAreInstances = true;
			}
			
			return _sequenceInstanceList;
		}
	}
	
	void OnDisable()
	{
		// Reset
		_sequencesAreInstances = false;
		_sequenceInstanceList.Clear();
	}
	
	public ICollection<Sequence> SourceSequences
	{
		get { return _sequenceList; }
	}
	
	/// <summary>
	/// Reads only the instance list, so Sequences must have been read first, or the list is empty.
	/// </summary>
	public Sequence GetSequence(int index)
	{
		
		int numSeq = _sequenceInstanceList.Count;

		// Example with 5 instances and _loopIndex 2: index 5 gives (0 % 3) + 2 = 2, index 7 gives
		// 4, index 8 gives 2 again, so play cycles through entries 2 to 4.
		return index < numSeq ? _sequenceInstanceList[index] : _sequenceInstanceList[(index-numSeq) % (numSeq - _loopIndex) + _loopIndex];	
	}

	public float PowerUpForbiddenDuration
	{
		get { return _powerUpForbiddenDuration; }
	}
	
	public float PowerUpStartTime
	{
		get { return _powerUpStartTime; }
	}

	public int MaxNumberOfObjectives
	{
		get { return _nbMaxObjective; }
	}

	public float ObjectiveForbiddenDuration
	{
		get { return _objectiveForbiddenDuration.GetValue(); }
	}

	public float ObjectiveStartTime
	{
		get { return _objectiveStartTime.GetValue(); }
	}

	public float LifeForbiddenDuration
	{
		get { return _lifeForbiddenDuration; }
	}

	public float LifeStartTime
	{
		get { return _lifeStartTime.GetValue(); }
	}
	
	public EnvironmentMood Mood
	{
		get
		{
			return this._mood;
		}
	}

	/// <summary>
	/// Returns 0 until LevelIndex has been set to a non-negative value.
	/// </summary>
	public int GetNumberOfObjectivesCollected()
	{
		if (_levelIndex < 0)
			return 0;
		return HighLevelGameFlow.GetNumberOfObjectivesCollected(_levelIndex);
	}

	public int CollectObjective()
	{
		if (_levelIndex < 0)
			return 0;
		return HighLevelGameFlow.CollectObjective(_levelIndex);
	}

	public int GetBestScore()
	{
		if (_levelIndex < 0)
			return 0;
		return HighLevelGameFlow.GetBestScore(_levelIndex);
	}

	public void SetBestScoreIfActuallyBetter(int score)
	{
		if (_levelIndex < 0)
			return;
		HighLevelGameFlow.SetBestScoreIfActuallyBetter(_levelIndex, score);
	}
	
	/// <summary>
	/// Each threshold property calls GetValue on every read and does not keep the value.
	/// </summary>
	[SerializeField]
	[LiveVariable]
	private UnityLiveVariableInt _bronzeStarThreshold;
	
	[LiveVariable]
	[SerializeField]
	private UnityLiveVariableInt _silverStarThreshold;
	
	[LiveVariable]
	[SerializeField]
	private UnityLiveVariableInt _goldStarThreshold;

	public int BronzeStarThreshold
	{
		get { return _bronzeStarThreshold.GetValue(); }
	}

	public int SilverStarThreshold
	{
		get { return _silverStarThreshold.GetValue(); }
	}

	public int GoldStarThreshold
	{
		get { return _goldStarThreshold.GetValue(); }
	}
	#endregion
}
