using UnityEngine;

/// <summary>
/// A piece of junk; once it lies on the ground its collider takes touches.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class FieldItemGomi : FieldItem
{
    public void StateGround()
    {
        collider.enabled = true;
    }
}
