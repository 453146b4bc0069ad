using UnityEngine;

/// <summary>
/// A field enemy as saved: which enemy, where, and its scale.
/// </summary>
public class FieldEnemyCache : CacheModel.Cache
{
    [AutoHash]
    public string metadataId;
    [AutoHash]
    public Vector3 position;
    [AutoHash]
    public Vector3 localScale = Vector3.one;
}
