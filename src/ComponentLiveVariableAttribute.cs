using System;

/// <summary>
/// Names the group of live variables a class belongs to.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ComponentLiveVariableAttribute : Attribute
{
    public ComponentLiveVariableAttribute(string name)
    {
        Name = name;
    }

    public string Name { get; private set; }
}
