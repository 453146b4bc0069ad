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
                inventory.enemyBooster.Acuire(1);
                break;
            case Constants.Purchase.enemyBooster2:
                inventory.enemyBooster.Acuire(2);
                break;
            case Constants.Purchase.enemyBooster3:
                inventory.enemyBooster.Acuire(3);
                break;
            case Constants.Purchase.enemyBooster4:
                inventory.enemyBooster.Acuire(4);
                break;
            case Constants.Purchase.gainExp:
                inventory.gainExpTicket.Acuire(1);
                break;
            case Constants.Purchase.gainRarity:
                inventory.gainRarityTicket.Acuire(1);
                break;
        }
    }
}
