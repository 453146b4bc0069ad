using UnityEngine;

/// <summary>
/// A character's shadow; its tracer keeps it under the character.
/// </summary>
public class Shadow : MonoBehaviour
{
    public PositionTracer positionTracer;
}
