using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>Job 3: TutorialManager over the scene's screens, Home field, hero and dialogs.</summary>
public class Job03TutorialTests : EngineTest
{
    StateManager screens, phases;
    EnemyManager enemies;
    Hero hero;
    GameObject menu, chest, useButton;

    static GameObject Off(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static T Add<T>(GameObject go, string field, object value) where T : Component
    {
        var c = go.AddComponent<T>();
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, value);
        return c;
    }

    void Scene(int current)
    {
        var models = Make<DataStorage>("Models").gameObject;
        models.GetComponent<DataStorage>().fileName = "save";
        foreach (var t in new[] { typeof(Models), typeof(CountModel), typeof(CacheModel), typeof(HeroModel), typeof(TutorialModel), typeof(FieldWaveModel), typeof(LockedModel) })
            models.AddComponent(t);
        Models.Load();
        Models.Get<TutorialModel>().current = current;
        Metadatas.Load(true);
        Make<Enemies>(); Make<Inventory>(); Make<FieldItems>(); Make<imobleBannerControl>().visible = true;
        menu = Make<ScreenMenu>().gameObject;
        var ads = Make<StateManager>("Ads");
        ads.defaultState = "None";
        Off("None", ads.gameObject); Off("Common Bottom", ads.gameObject);
        Add<AdMobBanners>(ads.gameObject, "_stateManager", ads).Show("Common Bottom");
        var button = Make<BoxCollider>("Menu Button", menu.transform);
        button.enabled = false;
        button.gameObject.tag = "menuButton";

        var arrow = Off("Arrow");
        var body = Make<CircleMove>("Body", arrow.transform);
        Add<TutorialArrow>(arrow, "_circleMove", body).body = body.transform;
        arrow.SetActive(true);

        var field = Make<HomeField>();
        field.movableArea = Make<Area>("Movable");
        field.enemySpawnAreas = new[] { Make<Area>("Spawn") };
        field.dishTable = Make<DishTable>();
        Make<DishHolder>("Holder", field.dishTable.transform).dish = new GameObject("Dish");
        Make<HomeFieldManager>().field = field;
        var prefab = Off("Enemy Default");
        var enemy = prefab.AddComponent<Enemy>();
        enemy.chaser = prefab.AddComponent<Chaser>();
        enemy.animator = prefab.AddComponent<CharacterAnimator>();
        enemy.stateManager = prefab.AddComponent<StateManager>();
        EngineHost.RegisterAsset("Character Prefabs/Enemy Prefabs/Enemy Default", prefab);
        prefab.SetActive(true);
        enemies = Make<EnemyManager>();

        hero = Make<Hero>();
        hero.stateManager = Make<StateManager>("Hero States", hero.transform);
        Off("Enter", hero.stateManager.gameObject); Off("Idle", hero.stateManager.gameObject);
        Make<HeroManager>().hero = hero;
        var status = Make<HeroStatusWidget>();
        foreach (var name in new[] { "Treasure Chest Body Sprite", "Consume Enemy Booster Button" })
        {
            var reporter = Make<TouchReporter>(name);
            reporter.target = status;
            reporter.clickMethod = "ConsumeEnemyBooster";
        }
        chest = GameObject.Find("Treasure Chest Body Sprite");
        useButton = GameObject.Find("Consume Enemy Booster Button");

        var dialog = new GameObject("Message Dialog");
        dialog.AddComponent<MessageDialog>().bodyLabel = dialog.AddComponent<UILabel>();
        dialog.GetComponent<MessageDialog>().titleLabel = Make<UILabel>("Title", dialog.transform);
        EngineHost.RegisterAsset("Dialogs/Message Dialog", dialog);
        Make<AppDialogs>().root = Make<DialogRoot>();

        screens = Make<StateManager>("ScreenRoot", Make<UIRoot>().transform);
        screens.gameObject.AddComponent<ScreenRoot>();
        Off("Prologue", screens.gameObject).AddComponent<PrologueScreen>();
        Off("Story", screens.gameObject);
        var home = Off("Home", screens.gameObject).AddComponent<HomeScreen>();
        home.toucher = Make<LaurelButton>();
        home.autoFieldItemShooter = Make<AutoFieldItemShooter>();
        home.itemShootInterval = 1000;

        phases = Make<StateManager>("Tutorial");
        foreach (var type in new[] { typeof(TutorialPhasePrologue), typeof(TutorialPhaseFirstStory), typeof(TutorialPhaseEnterHero), typeof(TutorialPhaseDefeatEnemy),
            typeof(TutorialPhaseEatDish), typeof(TutorialPhaseGiveBooster), typeof(TutorialPhaseUseBooster), typeof(TutorialPhaseCompleted) })
            Off(type.Name, phases.gameObject).AddComponent(type);
        phases.gameObject.AddComponent<TutorialManager>().stateManager = phases;
        EngineHost.Step();
    }

    /// <summary>The phase now running, the tutorial id in the save file, and whether saves are locked.</summary>
    (string, int, bool) Now()
    {
        using var json = JsonDocument.Parse(File.ReadAllText(Path.Combine(saveFolder, "save.json")));
        return (phases.currentStateName, json.RootElement.GetProperty("data").GetProperty("tutorial").GetProperty("current").GetInt32(), Models.locker.isLocked);
    }

    void CloseDialog() { Linker.Get<DialogRoot>().transform.GetChild(0).gameObject.SendMessage("OnClick"); EngineHost.Step(); }

    [Fact]
    public void FreshSaveRunsPrologueStoryHeroDefeatThenCompleted()
    {
        Scene(0);
        Linker.Get<TutorialManager>().StartTutorial();
        Assert.Equal(("TutorialPhasePrologue", 1, true), Now());
        Assert.Equal("Prologue", screens.currentStateName);
        Assert.False(menu.activeSelf || GameObject.Find("Common Bottom") || Linker.Get<imobleBannerControl>().visible);
        screens.current.SendMessage("OnClick");
        Assert.Equal(("TutorialPhaseFirstStory", 10, true), Now());
        Assert.Equal("Story", screens.currentStateName);
        Assert.True(menu.activeSelf);
        screens.gameObject.GetComponent<ScreenRoot>().ChangeScreen("Home"); // the story ends
        Assert.Equal(("TutorialPhaseEnterHero", 15, true), Now());
        EngineHost.Step();
        Assert.Equal("Enter", hero.stateManager.currentStateName);
        Assert.True(useButton.GetComponent<TouchReporter>().locker.isLocked);
        EngineHost.Run(2);
        Assert.Equal(("TutorialPhaseDefeatEnemy", 20, true), Now());
        Assert.Equal(10, enemies.enemies.Count(e => e.metadata.id == "Enemy Potechi"));
        Assert.False(Linker.Get<HomeScreen>().toucher.enabled);
        EngineHost.Run(1.1f);
        Assert.Equal(("TutorialPhaseCompleted", 10000, false), Now());
        Assert.True(Linker.Get<HomeScreen>().toucher.enabled);
        Assert.True(menu.GetComponentInChildren<BoxCollider>().enabled);
        Assert.False(useButton.GetComponent<TouchReporter>().locker.isLocked);
        enemies.enemies[0].Damage(null);
        EngineHost.Run(15);
        Assert.Equal(10, enemies.enemies.Count);
        System.Console.WriteLine("DBG " + string.Join("\n", EngineHost.log));
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void SavedPhase30RunsEatDishGiveBoosterUseBooster()
    {
        Scene(30);
        Linker.Get<TutorialManager>().StartTutorial();
        EngineHost.Run(1.1f);
        Assert.Equal(("TutorialPhaseEatDish", 30, true), Now());
        CloseDialog();
        var holder = Linker.Get<DishHolder>();
        Assert.Equal(holder.transform.position, Linker.Get<TutorialArrow>().transform.position);
        holder.dish = null; // eaten
        EngineHost.Step();
        CloseDialog();
        Assert.Equal(("TutorialPhaseGiveBooster", 40, true), Now());
        EngineHost.Run(1.1f);
        Assert.True(chest.GetComponent<TouchReporter>().locker.isLocked);
        CloseDialog();
        Assert.False(chest.GetComponent<TouchReporter>().locker.isLocked);
        Linker.Get<Inventory>().enemyBooster.Acuire(1); // the chest's booster
        EngineHost.Step();
        Assert.Equal(("TutorialPhaseUseBooster", 50, true), Now());
        EngineHost.Run(1.1f);
        CloseDialog();
        useButton.SendMessage("OnClick");
        Assert.Equal(10, enemies.enemies.Count);
        EngineHost.Run(1.1f);
        CloseDialog();
        Assert.Equal(("TutorialPhaseCompleted", 10000, false), Now());
        System.Console.WriteLine("DBG " + string.Join("\n", EngineHost.log));
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
    }
}
