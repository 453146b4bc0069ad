/*
 * ShopScene prepares the cologne, store and SNS tests with saved models, a tutorial step of 10000,
 * an Inventory and a dialog root. MakeStore builds the purchase products and a store state manager
 * with an Android store child, then runs frames. The cologne tests cover three cases: using a
 * booster through the confirm dialog, being offered the store item when no booster is held, and
 * closing the discover dialog with the give button.
 */
using System;
using UnityEngine;
using Xunit;

// Scene of the cologne, store and SNS tests.
public abstract class ShopScene : EngineTest
{
    protected readonly Inventory inventory;
    protected readonly DialogRoot dialogs;

    protected ShopScene()
    {
        SaveData(typeof(CountModel), typeof(HeroModel), typeof(TutorialModel), typeof(CacheModel));
        Models.Get<TutorialModel>().current = 10000;
        inventory = Make<Inventory>();
        dialogs = Dialogs();
    }

    protected void MakeStore()
    {
        Make<PurchaseProducts>();
        var states = Make<StateManager>();
        Prefab("Android", go => go.AddComponent<AndroidStore>(), states.transform);
        Make<StoreInitializer>().store = states;
        // The short run lets the store initializer act before the tests open dialogs.
        EngineHost.Run(0.05f);
    }

    // Built inactive; a prefab at path, else a child of parent.
    protected static GameObject Prefab(string path, Action<GameObject> build, Transform parent = null)
    {
        var go = Off(path, parent);
        build(go);
        // With a parent the object stays an inactive child. Without one it is registered as an
        // asset at the path and activated.
        if (!parent) { EngineHost.RegisterAsset(path, go); go.SetActive(true); }
        return go;
    }
}

public class CologneTests : ShopScene
{
    [Fact]
    public void WithABoosterTheCologneFadesUsesOneAndBoostsTheWave()
    {
        Metadatas.Load(true);
        Prefab("Character Prefabs/Enemy Prefabs/Enemy Default", go =>
        {
            var enemy = go.AddComponent<Enemy>();
            enemy.stateManager = go.AddComponent<StateManager>();
            enemy.animator = go.AddComponent<CharacterAnimator>();
            enemy.chaser = go.AddComponent<Chaser>();
        });
        var field = Make<HomeField>();
        // One area serves as both the spawn area and the movable area.
        field.enemySpawnAreas = new[] { field.movableArea = Make<Area>() };
        Make<HomeFieldManager>().field = field;
        Make<Enemies>();
        Make<EnemyManager>().Initialize();
        // One enemy is on the field before the cologne is used.
        Linker.Get<EnemyManager>().AddEnemyByRandom();
        Make<HeroStatusWidget>().gameObject.tag = "HeroStatus";
        var button = Make<CologneUseButtonChange>();
        button.button = Make<UISprite>();
        var fade = Prefab("Fade", go =>
        {
            var alpha = Make<TweenAlpha>(null, go.transform);
            alpha.from = 0f;
            var cologneFade = go.AddComponent<CologneUsedFade>();
            Set(cologneFade, "alpha", alpha.gameObject);
            // When the alpha tween finishes, it calls ContinueFade.
            EventDelegate.Add(alpha.onFinished, cologneFade.ContinueFade);
        });
        Prefab("Dialogs/CologneConfirm Dialog", go =>
        {
            go.AddComponent<UIPanel>();
            var use = Make<Usecologne>("Yes", go.transform);
            Set(use, "fadeEffect", fade);
            Set(use, "CologneDialog", go);
            // Clicking Yes calls uesed on the confirm dialog's button.
            EventDelegate.Add(use.gameObject.AddComponent<UIEventTrigger>().onClick, use.uesed);
        });
        inventory.enemyBooster.Set(1);
        inventory.freeEnemyBooster.Set(1);
        EngineHost.Step();
        Make<JKConfirmDialog>().CreateCologneDialog();
        var box = dialogs.transform.GetChild(0);
        EngineHost.Step();
        box.Find("Yes").gameObject.SendMessage("OnClick");
        // Right after Yes, two dialogs are counted.
        Assert.Equal(2, dialogs.dialogCount);

        EngineHost.Run(0.8f);
        Assert.Equal(0, inventory.enemyBooster.count);
        Assert.Equal(1, inventory.freeEnemyBooster.count);
        // Here the paid booster is used, the free one is kept, and the wave raises the enemy count
        // to 10. The confirm box has been destroyed.
        Assert.Equal(10, Linker.Get<EnemyManager>().enemies.Count);
        Assert.False(box);

        EngineHost.Run(4f);
        Assert.Equal(0, dialogs.dialogCount);
        // After four more seconds no dialog is left and the button shows its disabled sprite.
        Assert.Equal("btn_use_cologne_disable", button.button.spriteName);
    }

    [Fact]
    public void WithoutBoostersTheStoreItemIsOfferedUnpaid()
    {
        Prefab("Dialogs/Purchase Item Dialog", go =>
        {
            var d = go.AddComponent<PurchaseItemDialog>();
            d.titleLabel = Make<UILabel>();
            // Body, price, yes and no share one label; only the title label is separate.
            d.bodyLabel = d.priceLabel = d.yesLabel = d.noLabel = Make<UILabel>();
        });
        MakeStore();
        Make<JKConfirmDialog>().CreateCologneDialog();
        var dialog = dialogs.Get("Purchase Item Dialog").GetComponent<PurchaseItemDialog>();
        Assert.Equal(Linker.Get<PurchaseProducts>().store.GetProduct(Constants.Purchase.enemyBooster1).title, dialog.title);
        dialog.OnYes();
        EngineHost.Step();
        // With no real purchase, Yes adds no booster and closes the dialog.
        Assert.Equal(0, inventory.enemyBooster.count);
        Assert.Equal(0, dialogs.dialogCount);
    }

    [Fact]
    public void TheGiveDialogButtonClosesTheDiscoverDialog()
    {
        var discover = Make<DiscoverNewEnemyDialog>(null, dialogs.transform);
        var give = Make<CologneGiveDialogControl>();
        give.gameObject.AddComponent<UIEventTrigger>();
        EngineHost.Step();
        // Clicking the give button destroys the discover dialog.
        give.SendMessage("OnClick");
        EngineHost.Step();
        Assert.False(discover);
    }
}
