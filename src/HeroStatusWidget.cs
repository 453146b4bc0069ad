using UnityEngine;

/// <summary>
/// The hero's status on Home, where the enemy booster is used.
/// </summary>
public class HeroStatusWidget : MonoBehaviour
{
    /// <summary>
    /// Uses a held booster (the count the cologne button and the tutorial watch), else the free one,
    /// and refills the enemy wave.
    /// </summary>
    public void ConsumeEnemyBooster()
    {
        var inventory = Linker.Get<Inventory>();
        if (inventory.enemyBooster.count > 0)
        {
            inventory.enemyBooster.Consume(1);
        }
        else
        {
            inventory.freeEnemyBooster.Consume(1);
        }
        Models.Save();

        Linker.Get<EnemyManager>().BoostEnemy();
    }
}
