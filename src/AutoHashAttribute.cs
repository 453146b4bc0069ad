using System;

/// <summary>
/// Marks a field or property that AutoHashSerializable saves under its name.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class AutoHashAttribute : Attribute
{
}
