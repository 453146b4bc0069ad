using UnityEngine;

/// <summary>
/// Something a Chaser can move toward.
/// </summary>
public interface IChasable
{
    Vector3 position { get; }
}
