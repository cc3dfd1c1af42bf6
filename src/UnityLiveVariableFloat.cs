/*
 * A float setting that a live variable may override by name.
 */
using System;

[Serializable]
public class UnityLiveVariableFloat : UnityLiveVariable<float>
{
}
