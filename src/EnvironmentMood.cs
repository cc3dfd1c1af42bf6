using UnityEngine;

/// <summary>
/// A level's look and feel.
/// </summary>
public class EnvironmentMood : ScriptableObject
{
}
