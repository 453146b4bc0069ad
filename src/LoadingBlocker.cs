using UnityEngine;

/// <summary>
/// Takes every touch while loading: its collider is on only while this is enabled.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class LoadingBlocker : MonoBehaviour
{
    void OnEnable()
    {
        collider.enabled = true;
    }

    void OnDisable()
    {
        collider.enabled = false;
    }
}
