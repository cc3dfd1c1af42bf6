using System;
using System.Globalization;
using UnityEngine;
using Valbezo;

/// <summary>
/// A setting whose serialized default a live variable of the same name overrides when the server sends one.
/// </summary>
[Serializable]
public class UnityLiveVariable<T>
{
    [SerializeField]
    private string _variableName = string.Empty;
    [SerializeField]
    private T _defaultValue = default(T);

    public T GetValue()
    {
        LiveVariables liveVariables = LiveVariablesSystem.Instance.LiveVariables;
        if (!liveVariables.IsVariableExist(_variableName))
        {
            return _defaultValue;
        }
        return (T)Convert.ChangeType(liveVariables.GetVariable(_variableName), typeof(T), CultureInfo.InvariantCulture);
    }
}
