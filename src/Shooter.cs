using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Flies a target along a curve over duration seconds and raises onFinish when it lands.
/// </summary>
public class Shooter : MonoBehaviour
{
    public float duration = 1f;

    public event EventHandler<ShootEventArgs> onFinish = delegate { };

    /// <summary>
    /// accel adds a constant acceleration on top of the curve.
    /// </summary>
    protected void Shoot(GameObject target, IEvaluatable curve, Vector3 end, Vector3 accel)
    {
        StartCoroutine(Fly(target, curve, end, accel));
    }

    private IEnumerator Fly(GameObject target, IEvaluatable curve, Vector3 end, Vector3 accel)
    {
        for (var time = 0f; time < duration; time += Time.deltaTime)
        {
            target.transform.position = curve.Evaluate(time / duration) + accel * (0.5f * time * time);
            yield return null;
        }
        // The end is set directly: the curve's last segment may not include t = 1 exactly.
        target.transform.position = end + accel * (0.5f * duration * duration);
        onFinish(this, new ShootEventArgs(target));
    }

    public class ShootEventArgs : EventArgs
    {
        public GameObject target;

        public ShootEventArgs(GameObject target)
        {
            this.target = target;
        }
    }
}
