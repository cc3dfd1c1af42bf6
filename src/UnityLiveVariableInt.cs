/*
 * An int setting that a live variable may override by name.
 */
using System;

[Serializable]
public class UnityLiveVariableInt : UnityLiveVariable<int>
{
}
