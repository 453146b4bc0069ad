using UnityEngine;

/// <summary>
/// Shown when a new enemy is met.
/// </summary>
public class DiscoverNewEnemyDialog : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
