using System;
using UnityEngine;

/// <summary>
/// Raises onShake when the device is shaken.
/// </summary>
public class DoOnShake : MonoBehaviour
{
    /// <summary>
    /// A change of Input.acceleration (in g) between two frames larger than this counts as a shake.
    /// </summary>
    public float threshold = 2f;

    public event Action onShake = () => {};

    Vector3 _lastAcceleration;

    void OnEnable()
    {
        _lastAcceleration = Input.acceleration;
    }

    void Update()
    {
        var acceleration = Input.acceleration;
        if ((acceleration - _lastAcceleration).magnitude > threshold) onShake();
        _lastAcceleration = acceleration;
    }
}
