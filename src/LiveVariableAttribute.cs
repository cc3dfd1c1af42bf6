using System;

/// <summary>
/// Marks a field that live variables can override.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LiveVariableAttribute : Attribute
{
}
