using System;
using UnityEngine;

/// <summary>
/// Moves its transform toward the chasable by speed world units each frame, until it gets there.
/// </summary>
public class Chaser : MonoBehaviour
{
    public float speed = 1f;

    /// <summary>
    /// Keeps the current z, moving only in x and y.
    /// </summary>
    public bool freezeZ;

    public event Action onActivate = delegate { };
    public event Action onDeactivate = delegate { };
    public event Action<IChasable> onReachedWithTarget = delegate { };

    private IChasable _chasable;

    /// <summary>
    /// The target; null stops the chase.
    /// </summary>
    public IChasable chasable
    {
        get
        {
            return _chasable;
        }
        set
        {
            var wasActive = _chasable != null;
            _chasable = value;
            if (value != null && !wasActive)
            {
                onActivate();
            }
            else if (value == null && wasActive)
            {
                onDeactivate();
            }
        }
    }

    public void Chase(Vector3 point)
    {
        chasable = new Point(point);
    }

    public void Abort()
    {
        chasable = null;
    }

    void Update()
    {
        if (_chasable == null)
        {
            return;
        }

        var position = transform.position;
        var target = _chasable.position;
        if (freezeZ)
        {
            target.z = position.z;
        }

        var toTarget = target - position;
        var distance = toTarget.magnitude;
        if (distance > speed)
        {
            transform.position = position + toTarget * (speed / distance);
            return;
        }

        transform.position = target;
        var reached = _chasable;
        chasable = null;
        onReachedWithTarget(reached);
    }

    private class Point : IChasable
    {
        private Vector3 _position;

        public Point(Vector3 position)
        {
            _position = position;
        }

        public Vector3 position { get { return _position; } }
    }
}
