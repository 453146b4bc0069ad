using UnityEngine;

/// <summary>
/// Mirrors its transform in x to face the way it moves: as drawn when moving left, mirrored when
/// moving right.
/// </summary>
public class CharacterFlip : MonoBehaviour
{
    private float _lastX;

    void OnEnable()
    {
        _lastX = transform.position.x;
    }

    void Update()
    {
        var x = transform.position.x;
        if (x != _lastX)
        {
            var scale = transform.localScale;
            scale.x = x > _lastX ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
            transform.localScale = scale;
        }
        _lastX = x;
    }
}
