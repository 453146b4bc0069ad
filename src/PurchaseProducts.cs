using UnityEngine;

/// <summary>
/// The store in use and what each bought product gives.
/// </summary>
public class PurchaseProducts : MonoBehaviour
{
    /// <summary>
    /// The IStore of the current state of the store StateManager.
    /// </summary>
    public IStore store
    {
        get { return Linker.Get<StoreInitializer>().store.current.GetComponent(typeof(IStore)) as IStore; }
    }

    /// <summary>
    /// Puts the bought item into the inventory; booster N gives N boosters.
    /// </summary>
    public void Apply(string productId)
    {
        var inventory = Linker.Get<Inventory>();
        switch (productId)
        {
            case Constants.Purchase.enemyBooster1:
                inventory.enemyBooster.Acquire(1);
                break;
            case Constants.Purchase.enemyBooster2:
                inventory.enemyBooster.Acquire(2);
                break;
            case Constants.Purchase.enemyBooster3:
                inventory.enemyBooster.Acquire(3);
                break;
            case Constants.Purchase.enemyBooster4:
                inventory.enemyBooster.Acquire(4);
                break;
            case Constants.Purchase.gainExp:
                inventory.gainExpTicket.Acquire(1);
                break;
            case Constants.Purchase.gainRarity:
                inventory.gainRarityTicket.Acquire(1);
                break;
        }
    }
}
