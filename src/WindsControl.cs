using UnityEngine;

/// <summary>
/// The wind of an attack: it sweeps sideways onto its enemy and stays with it until killed.
/// </summary>
public class WindsControl : MonoBehaviour
{
    public Enemy _Enemy;

    /// <summary>
    /// The enemy it blows at when it has no field enemy (the ending's Lisa).
    /// </summary>
    public GameObject lastEnemy;

    /// <summary>
    /// Share of the remaining distance covered each frame.
    /// </summary>
    public float sweepRate = 0.2f;

    void Update()
    {
        var target = _Enemy != null ? _Enemy.gameObject : lastEnemy;
        if (target == null)
        {
            return;
        }
        var position = transform.position;
        position.x += (target.transform.position.x - position.x) * sweepRate;
        transform.position = position;
    }

    public void killMe()
    {
        Destroy(gameObject);
    }
}
