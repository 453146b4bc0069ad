using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Field enemies kept in CacheModel, and the defeat count of each enemy in CountModel.
/// </summary>
public class Enemies : MonoBehaviour
{
    private const string CacheKey = "field_enemies";

    void Awake()
    {
        Models.willSave += OnWillSave;
    }

    void OnDestroy()
    {
        Models.willSave -= OnWillSave;
    }

    /// <summary>
    /// Reads the saved enemies before each save, so a save before the field starts keeps them.
    /// </summary>
    void OnWillSave(Models models)
    {
        ReadEnemyCaches().ToArray();
    }

    public IEnumerable<FieldEnemyCache> ReadEnemyCaches()
    {
        return Models.Get<CacheModel>().ReadCaches<FieldEnemyCache>(CacheKey);
    }

    public void AddEnemyCache(Enemy enemy)
    {
        Models.Get<CacheModel>().AddCache(CacheKey, enemy.cache);
    }

    public void RemoveEnemyCache(Enemy enemy)
    {
        Models.Get<CacheModel>().RemoveCache(CacheKey, enemy.cache);
    }

    public int GetDefeatCount(EnemyMetadata metadata)
    {
        return DefeatCount(metadata).count;
    }

    public void AddDefeatCount(EnemyMetadata metadata)
    {
        DefeatCount(metadata).Up(1);
    }

    /// <summary>
    /// True until the enemy is first discovered, which unlocks her in the collection.
    /// </summary>
    public bool IsNew(EnemyMetadata metadata)
    {
        return metadata.isLocked;
    }

    public void Discover(EnemyMetadata metadata)
    {
        metadata.ForceUnlock();
    }

    private static CountModel.Item DefeatCount(EnemyMetadata metadata)
    {
        return Models.Get<CountModel>().Select("defeat/" + metadata.id);
    }
}
