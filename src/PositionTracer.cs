using UnityEngine;

/// <summary>
/// Keeps its transform at the target's x and y.
/// </summary>
public class PositionTracer : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        var position = target.position;
        position.z = transform.position.z;
        transform.position = position;
    }
}
