using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

public class Job17StoreTests : ShopScene
{
    const string Booster = Constants.Purchase.enemyBooster1;

    static AndroidInAppPurchaseManager billing { get { return AndroidInAppPurchaseManager.instance; } }

    [Fact]
    public void Store_loads_answers_unpaid_and_grants_a_paid_purchase_once()
    {
        MakeStore();
        var store = Linker.Get<PurchaseProducts>().store;
        Assert.True(store is AndroidStore && store.ready);
        var product = store.GetProduct(Booster);
        Assert.Equal(Booster, product.id);

        product.Buy();
        Assert.Equal(0, inventory.enemyBooster.count);

        AndroidInAppPurchaseManager.payForTests = true;
        try { product.Buy(); }
        finally { AndroidInAppPurchaseManager.payForTests = false; }
        Assert.Equal(1, inventory.enemyBooster.count);
        var save = (IDictionary)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(saveFolder, "save.json")));
        var items = (IList)((IDictionary)((IDictionary)save["data"])["count"])["items"];
        Assert.Contains(items.Cast<IDictionary>(), i => (string)i["name"] == "inventory/enemy_booster" && i.GetInt("count") == 1);
        Assert.False(billing.inventory.IsProductPurchased(Booster));
        UnityEngine.EngineHost.SendApplicationPause(false);
        Assert.Equal(1, inventory.enemyBooster.count);
    }

    [Fact]
    public void An_owned_purchase_is_granted_when_ready_unless_granted_before_its_consume()
    {
        var pending = Constants.Purchase.enemyBooster2;
        AndroidNativeSettings.Instance.InAppProducts.AddRange(new[] { Booster, pending });
        billing.retrieveProducDetails();
        AndroidInAppPurchaseManager.payForTests = true;
        try { billing.purchase(Booster); billing.purchase(pending); }
        finally { AndroidInAppPurchaseManager.payForTests = false; }
        // The last run granted "pending" and stopped before its consume came back.
        var unpurchasable = Models.Get<CountModel>().Select("android_store/unpurchasable/" + pending);
        unpurchasable.Set(1);

        MakeStore();
        Assert.Equal(1, inventory.enemyBooster.count);
        Assert.False(billing.inventory.IsProductPurchased(Booster) || billing.inventory.IsProductPurchased(pending));
        Assert.Equal(0, unpurchasable.count);
    }
}
