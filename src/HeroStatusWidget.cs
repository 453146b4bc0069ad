using UnityEngine;

/// <summary>
/// The hero's status on Home, where the enemy booster is used.
/// </summary>
public class HeroStatusWidget : MonoBehaviour
{
    /// <summary>
    /// Uses the free booster if there is one, else a bought one, and refills the enemy wave.
    /// </summary>
    public void ConsumeEnemyBooster()
    {
        var inventory = Linker.Get<Inventory>();
        if (inventory.freeEnemyBooster.count > 0)
        {
            inventory.freeEnemyBooster.Consume(1);
        }
        else
        {
            inventory.enemyBooster.Consume(1);
        }
        Models.Save();

        Linker.Get<EnemyManager>().BoostEnemy();
    }
}
