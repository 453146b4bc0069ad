using UnityEngine;

/// <summary>
/// The player's items, kept as CountModel items.
/// </summary>
public class Inventory : MonoBehaviour
{
    public CountModel.Item enemyBooster
    {
        get { return Select("inventory/enemy_booster"); }
    }

    /// <summary>
    /// The booster given free once a day.
    /// </summary>
    public CountModel.Item freeEnemyBooster
    {
        get { return Select("inventory/free_enemy_booster"); }
    }

    /// <summary>
    /// While held, each exp gain is doubled.
    /// </summary>
    public CountModel.Item gainExpTicket
    {
        get { return Select("inventory/gain_exp_ticket"); }
    }

    /// <summary>
    /// While held, rarer enemies spawn more often.
    /// </summary>
    public CountModel.Item gainRarityTicket
    {
        get { return Select("inventory/gain_rarity_ticket"); }
    }

    private static CountModel.Item Select(string key)
    {
        return Models.Get<CountModel>().Select(key);
    }
}
