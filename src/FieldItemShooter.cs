using UnityEngine;

/// <summary>
/// Throws field items from its own position so that they bounce to a point.
/// </summary>
public class FieldItemShooter : Shooter
{
    public float height = 200f;
    public int bounceCount = 3;
    public float bounciness = 0.5f;

    public void ShootBounce(FieldItem item, Vector3 point, Vector3 accel)
    {
        var curve = new BounceCurve(transform.position, point, height, bounceCount, bounciness);
        Shoot(item.gameObject, curve, point, accel);
    }
}
