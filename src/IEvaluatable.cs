using UnityEngine;

/// <summary>
/// A curve: the point at t (0 to 1).
/// </summary>
public interface IEvaluatable
{
    Vector3 Evaluate(float t);
}
