using System;
using UnityEngine;

/// <summary>
/// Raises onShake when the device is shaken.
/// </summary>
public class DoOnShake : MonoBehaviour
{
    public event Action onShake = () => {};

    /// <summary>
    /// Called when a shake is detected.
    /// </summary>
    public void Shake()
    {
        onShake();
    }
}
