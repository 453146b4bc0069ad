using System;

/// <summary>
/// Marks a field that AutoHashSerializable saves under its name.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class AutoHashAttribute : Attribute
{
}
