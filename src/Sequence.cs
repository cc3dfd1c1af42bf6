using UnityEngine;

/// <summary>
/// A stretch of a level.
/// </summary>
public class Sequence : ScriptableObject
{
}
