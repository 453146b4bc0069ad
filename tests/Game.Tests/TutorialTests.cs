/*
 * Runs the tutorial phases through TutorialManager on a hand-built home scene. Start loads the
 * save models with a chosen tutorial id, builds the screens, enemy, hero, dialogs and field, and
 * adds one inactive state object for each ITutorialPhase class before starting the tutorial. Now
 * checks together the current phase, the id written in save.json and whether Models.locker is
 * held. Close clicks the front dialog. Dispose fails any test whose engine log mentions an
 * exception.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial phases.</summary>
public class TutorialTests : EngineTest
{
    /// <summary>
    /// Filled by Start and read by the tests and helpers.
    /// </summary>
    StateManager screens, phases; EnemyManager enemies; GameObject menu; BoxCollider button; TouchReporter chest, use;

    /// <summary>
    /// The current argument is the tutorial id the saved model starts at; 0 begins from the
    /// prologue.
    /// </summary>
    void Start(int current)
    {
        SaveData(typeof(CountModel), typeof(CacheModel), typeof(HeroModel), typeof(TutorialModel), typeof(LockedModel));
        Models.Get<TutorialModel>().current = current; Metadatas.Load(true);
        Make<Enemies>(); Make<Inventory>(); Make<FieldItems>(); Make<imobleBannerControl>().visible = true;
        button = Make<BoxCollider>("B", (menu = Make<ScreenMenu>().gameObject).transform);
        button.enabled = false; button.gameObject.tag = "menuButton";
        Set(Make<AdMobBanners>(), "_stateManager", Make<StateManager>());
        var arrow = Off("Arrow").AddComponent<TutorialArrow>();
        var body = Make<CircleMove>("Body", arrow.transform);
        Set(arrow, "_circleMove", body); arrow.body = body.transform; arrow.gameObject.SetActive(true);
        var field = Make<HomeFieldManager>().field = Make<HomeField>();
        field.enemySpawnAreas = new[] { field.movableArea = Make<Area>() };
        Make<DishHolder>("H", (field.dishTable = Make<DishTable>()).transform).dish = new GameObject();
        var enemy = Off("Enemy").AddComponent<Enemy>(); var e = enemy.gameObject;
        enemy.chaser = e.AddComponent<Chaser>(); enemy.animator = e.AddComponent<CharacterAnimator>(); enemy.stateManager = e.AddComponent<StateManager>();
        (enemy.sprite = Make<UISprite>("Sprite", e.transform)).gameObject.AddComponent<ExpValueInput>().enemy = enemy.animator;
        EngineHost.RegisterAsset("Dialogs/Discover New Enemy Dialog", new GameObject("Discover"));
        EngineHost.RegisterAsset("Character Prefabs/Enemy Prefabs/Enemy Default", e); e.SetActive(true);
        enemies = Make<EnemyManager>();
        var hero = Make<HeroManager>().hero = Make<Hero>();
        hero.stateManager = Make<StateManager>("S", hero.transform); Off("Enter", hero.stateManager.transform); Off("Idle", hero.stateManager.transform);
        chest = Make<TouchReporter>("Treasure Chest Body Sprite"); use = Make<TouchReporter>("Consume Enemy Booster Button");
        chest.clickMethod = use.clickMethod = "ConsumeEnemyBooster"; use.target = Make<HeroStatusWidget>();
        var dialog = Make<MessageDialog>(); dialog.titleLabel = dialog.bodyLabel = dialog.gameObject.AddComponent<UILabel>();
        EngineHost.RegisterAsset("Dialogs/Message Dialog", dialog.gameObject);
        Dialogs();
        screens = Make<ScreenRoot>().gameObject.AddComponent<StateManager>();
        Off("Prologue", screens.transform).AddComponent<PrologueScreen>(); Off("Story", screens.transform);
        var home = Off("Home", screens.transform).AddComponent<HomeScreen>();
        home.toucher = Make<LaurelButton>(); home.autoFieldItemShooter = Make<AutoFieldItemShooter>(); home.itemShootInterval = 1000;
        phases = Make<StateManager>();
        // Each phase state is named by its type name without the first 13 characters, which is
        // what Now compares against.
        foreach (var t in typeof(Hero).Assembly.GetTypes().Where(t => t.IsClass && typeof(ITutorialPhase).IsAssignableFrom(t)))
            Off(t.Name.Substring(13), phases.transform).AddComponent(t);
        phases.gameObject.AddComponent<TutorialManager>().stateManager = phases;
        EngineHost.Step();
        // StartTutorial runs after one step, so every object made above has already woken up.
        Linker.Get<TutorialManager>().StartTutorial();
    }

    void Now(string phase, int id, bool locked = true)
    {
        Assert.Equal(phase, phases.currentStateName);
        // The \b keeps id 1 from matching a saved 10 or 15.
        Assert.Matches("\"tutorial\":{[^}]*\"current\":" + id + "\\b", File.ReadAllText(saveFolder + "/save.json"));
        // Every phase but Completed keeps the model locker held.
        Assert.Equal(locked, Models.locker.isLocked);
    }

    /// <summary>
    /// Clicks the first child of the dialog root and steps so its close takes effect.
    /// </summary>
    static void Close() { Linker.Get<DialogRoot>().transform.GetChild(0).SendMessage("OnClick"); EngineHost.Step(); }

    public override void Dispose() { Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception")); base.Dispose(); }

    [Fact]
    public void FreshSaveRunsPrologueStoryHeroDefeatThenCompleted()
    {
        Start(0);
        // The prologue hides the menu and the banner.
        Now("Prologue", 1); Assert.False(menu.activeSelf || Linker.Get<imobleBannerControl>().visible);
        screens.current.SendMessage("OnClick");
        Now("FirstStory", 10); Assert.True(screens.current.name == "Story" && menu.activeSelf);
        screens.GetComponent<ScreenRoot>().ChangeScreen("Home"); // the story's end
        // Returning Home from the story moves to EnterHero with id 15.
        Now("EnterHero", 15);
        EngineHost.Run(2.1f); // the hero enters
        Now("DefeatEnemy", 20);
        // DefeatEnemy spawns 10 enemies with the id Enemy Potechi.
        Assert.Equal(10, enemies.enemies.Count(e => e.metadata.id == "Enemy Potechi"));
        screens.GetComponent<ScreenRoot>().ChangeScreen("Story");
        screens.GetComponent<ScreenRoot>().ChangeScreen("Home");
        // A trip to Story and back does not leave the phase.
        Now("DefeatEnemy", 20);
        EngineHost.Run(1.1f);
        Now("Completed", 10000, false);
        // Completion re-enables the home toucher and the menu button and releases the booster
        // button's lock.
        Assert.True(Linker.Get<HomeScreen>().toucher.enabled && button.enabled && !use.locker.isLocked);
        enemies.enemies[0].Damage(null);
        EngineHost.Run(15);
        // After one enemy is damaged and 15 seconds pass, the count is 10 again.
        Assert.Equal(10, enemies.enemies.Count);
    }

    [Fact]
    public void SavedPhase30RunsEatDishGiveBoosterUseBooster()
    {
        Start(30);
        // Starting at saved id 30 opens EatDish after 1.1 seconds.
        EngineHost.Run(1.1f); Now("EatDish", 30); Close();
        Linker.Get<DishHolder>().dish = null; // eaten
        EngineHost.Step(); Close(); Now("GiveBooster", 40);
        // While the GiveBooster dialog is up, the chest's touches are locked.
        EngineHost.Run(1.1f); Assert.True(chest.locker.isLocked);
        Close(); Assert.False(chest.locker.isLocked);
        Linker.Get<Inventory>().enemyBooster.Acquire(1); // the chest's booster
        // Acquiring a booster advances the phase to UseBooster with id 50.
        EngineHost.Step(); Now("UseBooster", 50);
        EngineHost.Run(1.1f); Close();
        use.SendMessage("OnClick");
        // Using the booster brings the enemy count to 10.
        Assert.Equal(10, enemies.enemies.Count);
        EngineHost.Run(1.1f); Close(); Now("Completed", 10000, false);
    }

    [Fact]
    public void EatDishWithNoDishWaitsForTheIntroDialog()
    {
        Start(30);
        Linker.Get<DishHolder>().dish = null; // nothing to eat: the empty holder is the target
        EngineHost.Run(1.1f);
        // Exactly one intro dialog opens even with no dish.
        Assert.Equal(1, Linker.Get<DialogRoot>().dialogCount);
        Close(); EngineHost.Step(); Close(); Now("GiveBooster", 40);
    }
}
