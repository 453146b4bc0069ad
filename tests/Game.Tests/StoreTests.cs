/*
 * Tests the Android store path of purchasing against ShopScene's inventory. Paid turns on the
 * billing fake's static payForTests flag for one call. The tests check that an unpaid purchase
 * grants nothing, that a paid one is granted once, saved and consumed, and that products already
 * owned at store creation are granted unless marked as granted before.
 */
using Xunit;

public class StoreTests : ShopScene
{
    const string Booster = Constants.Purchase.enemyBooster1;

    static AndroidInAppPurchaseManager billing => AndroidInAppPurchaseManager.instance;

    /// <summary>
    /// The finally block clears payForTests even if buy throws, so no later test runs paid.
    /// </summary>
    static void Paid(System.Action buy)
    {
        AndroidInAppPurchaseManager.payForTests = true;
        try { buy(); }
        finally { AndroidInAppPurchaseManager.payForTests = false; }
    }

    [Fact]
    public void StoreLoadsAnswersUnpaidAndGrantsAPaidItemOnce()
    {
        MakeStore();
        var store = Linker.Get<PurchaseProducts>().store;
        Assert.True(store is AndroidStore && store.ready);
        var product = store.GetProduct(Booster);

        product.Buy();
        // Without payForTests, the purchase grants nothing.
        Assert.Equal(0, inventory.enemyBooster.count);

        Paid(product.Buy);
        Assert.Equal(1, inventory.enemyBooster.count);
        var saved = Make<DataStorage>();
        saved.fileName = "save";
        // A separate DataStorage reading "save" proves the booster count reached the file, not
        // only memory.
        saved.LoadData();
        var counts = saved.gameObject.AddComponent<CountModel>();
        counts.OnLoad(saved.data["count"]);
        Assert.Equal(1, counts.Select("inventory/enemy_booster").count);
        // The paid product is consumed after its grant.
        Assert.False(billing.inventory.IsProductPurchased(Booster));
        // Resuming the app must not grant the booster a second time.
        UnityEngine.EngineHost.SendApplicationPause(false);
        Assert.Equal(1, inventory.enemyBooster.count);
    }

    [Fact]
    public void AnOwnedItemIsGrantedWhenReadyUnlessGrantedBeforeItsConsume()
    {
        var pending = Constants.Purchase.enemyBooster2;
        AndroidNativeSettings.Instance.InAppProducts.AddRange(new[] { Booster, pending });
        billing.retrieveProducDetails();
        // Both products are bought before any store exists, so they are still owned when MakeStore
        // runs.
        Paid(() => { billing.purchase(Booster); billing.purchase(pending); });
        // Granted by a run stopped before its consume came back.
        var unpurchasable = Models.Get<CountModel>().Select("android_store/unpurchasable/" + pending);
        // A count of 1 under this key marks the pending product as already granted.
        unpurchasable.Set(1);

        MakeStore();
        // Only the unmarked product adds a booster.
        Assert.Equal(1, inventory.enemyBooster.count);
        Assert.False(billing.inventory.IsProductPurchased(Booster) || billing.inventory.IsProductPurchased(pending));
        // Both are consumed and the mark is cleared back to 0.
        Assert.Equal(0, unpurchasable.count);
    }
}
