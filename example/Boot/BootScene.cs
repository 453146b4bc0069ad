// The boot scene and the prefabs the game loads, built in code as Unity would load them from the scene file: every
// object that boot, the tutorial and the screens they open look up. Nothing is drawn; widgets keep their values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SpriteAnimations;
using Story;
using UnityEngine;

public static class BootScene
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>The screens (ScreenRoot's states) and the tutorial phases.</summary>
    public static StateManager screens, phases;

    public static void Build()
    {
        Prefabs();

        // Saved data: the storage, every model and the version-up hook (awake before BootScreen loads).
        var models = Add("Models");
        models.AddComponent<DataStorage>().fileName = "SaveData";
        foreach (var type in new[] { typeof(Models), typeof(HeroModel), typeof(CountModel), typeof(InventoryModel), typeof(LockedModel), typeof(TutorialModel),
            typeof(FieldWaveModel), typeof(CacheModel), typeof(UnityAdsDialogControl), typeof(VersionUpReviewRequestSettingReset) })
            models.AddComponent(type);

        // Services, ads and their plug-in stand-ins.
        Add("IAPTransaction").AddComponent<IAPTransaction>();
        Add("PlayerTracker").AddComponent<PlayerTracker>();
        Set(Add("AudiosControlCenter").AddComponent<AudiosControlCenter>(), "audioObj", Prefab("BGM Player", typeof(AudioSource)));
        Add("Inventory").AddComponent<Inventory>();
        Add("Enemies").AddComponent<Enemies>();
        Add("LoadingBlocker").AddComponent<LoadingBlocker>();
        var ads = Add("Ads");
        ads.AddComponent<ImobleBannerSwitchControl>();
        ads.AddComponent<imobleBannerControl>();
        ads.AddComponent<imobileTextControl>();
        ads.AddComponent<NendUnityPlugin.AD.NendAdBanner>();
        var adMobStates = ads.AddComponent<StateManager>();
        Add("Common Bottom", ads, false);
        Set(ads.AddComponent<AdMobBanners>(), "_stateManager", adMobStates);
        var advertisement = ads.AddComponent<AdvertisementControl>();
        foreach (var field in new[] { "imobileBoostRemoteAd", "imobileBoostInterstitialRemoteAd", "nendBoostRemoteAd", "nendBoostInterstitialRemoteAd" })
        {
            // The remote switches stay off: disabled, they ask no server.
            var checker = ads.AddComponent<RemoteAdVisibleChecker>();
            checker.enabled = false;
            Set(advertisement, field, checker);
        }

        // The downloaders (disabled until something starts them) with their progress and failure dialogs.
        var downloading = Prefab("Downloading Dialog", typeof(UIPanel));
        var failed = Prefab("Download Failed Dialog", typeof(UIPanel));
        Add("Retry", failed).AddComponent<UIEventTrigger>().gameObject.AddComponent<RetrySetUp>();
        Add("Close", failed).AddComponent<UIEventTrigger>().gameObject.AddComponent<CloseDowning>();
        foreach (var tag in new[] { "BgmDownLoad", "DownLoadObj" })
        {
            var go = Add(tag, null, false);
            go.tag = tag;
            var downLoadCenter = go.AddComponent<DownLoadCenter>();
            downLoadCenter.isBgmDownLoadObj = tag == "BgmDownLoad";
            downLoadCenter.enabled = false;
            Set(downLoadCenter, "DowningDialog", downloading);
            Set(downLoadCenter, "FiledDialog", failed);
            go.SetActive(true);
        }

        var appDialogs = Add("AppDialogs");
        var dialogRoot = Add("DialogRoot", appDialogs);
        dialogRoot.tag = "AppDialog";
        appDialogs.AddComponent<AppDialogs>().root = dialogRoot.AddComponent<DialogRoot>();

        // Tutorial: one inactive state per phase, and the arrow that points at the targets.
        var tutorial = Add("TutorialManager");
        phases = tutorial.AddComponent<StateManager>();
        tutorial.AddComponent<TutorialManager>().stateManager = phases;
        foreach (var phase in new[] { "Prologue", "FirstStory", "EnterHero", "DefeatEnemy", "EatDish", "GiveBooster", "UseBooster", "Completed" })
            Add("Phase " + phase, tutorial, false).AddComponent(typeof(TutorialManager).Assembly.GetType("TutorialPhase" + phase));
        var arrow = Add("Tutorial Arrow", null, false);
        var arrowBody = Add("Arrow Body", arrow).AddComponent<CircleMove>();
        var tutorialArrow = arrow.AddComponent<TutorialArrow>();
        Set(tutorialArrow, "_circleMove", arrowBody);
        tutorialArrow.body = arrowBody.transform;
        arrow.SetActive(true);

        // UI: the screens are inactive states of ScreenRoot; the boot screen is shown first.
        var ui = Add("UIRoot");
        ui.AddComponent<UIRoot>();
        var screenRoot = Add("ScreenRoot", ui);
        screens = screenRoot.AddComponent<StateManager>();
        screens.defaultState = "Boot";
        screenRoot.AddComponent<ScreenRoot>();
        screenRoot.AddComponent<ChangeScreenEventRegister>();
        var boot = Add("Boot", screenRoot, false);
        var bootScreen = boot.AddComponent<BootScreen>();
        bootScreen.animator = Animator(Add("Loading Hero", boot));
        bootScreen.Lisa = Resources.Load<EnemyMetadata>("Metadatas/Enemy Metadatas/Lisa");
        Add("Prologue", screenRoot, false).AddComponent<PrologueScreen>();
        Add("Collection", screenRoot, false);
        Add("Collection Detail", screenRoot, false);
        Home(Add("Home", screenRoot, false));
        Story(Add("Story", screenRoot, false));
        Set(Add("EnddingStage", screenRoot, false).AddComponent<EnddingStageControl>(), "EnemyForEndding", Lisa());

        // The prefabs leave the scene, as saved: their copies wake when they are made.
        foreach (var (path, prefab) in prefabs)
        {
            EngineHost.RegisterAsset(path, prefab);
            prefab.SetActive(true);
        }
        prefabs.Clear();
    }

    /// <summary>The prefabs and effects loaded by path.</summary>
    static void Prefabs()
    {
        var menu = Prefab("Menu", typeof(ScreenMenu));
        foreach (var name in new[] { "Home Button", "Collection Button" })
        {
            var button = Add(name, menu);
            button.tag = "menuButton";
            button.AddComponent<BoxCollider>().enabled = false; // on once the tutorial is completed
        }
        var message = Prefab("Dialogs/Message Dialog", typeof(MessageDialog)).GetComponent<MessageDialog>();
        message.titleLabel = Add("Title", message.gameObject).AddComponent<UILabel>();
        message.bodyLabel = Add("Body", message.gameObject).AddComponent<UILabel>();
        Prefab("Dialogs/Discover New Enemy Dialog", typeof(DiscoverNewEnemyDialog));
        Prefab("Audio/SE Throw", typeof(AudioSource));
        Prefab("Audio/Voice/VoicePlayer", typeof(AudioSource));
        Prefab("Home/Voice Object", typeof(AudioSource));
        Prefab("Home/Shadow", typeof(Shadow));
        Prefab("Effects/Wind 4", typeof(WindsControl));
        Prefab("Effects/Hit Effect 1", typeof(UIWidget));
        // The white fade of the ending plays the ending story when it has faded in.
        var fade = Prefab("Effects/EnddingFadeIn", typeof(UISprite), typeof(TweenAlpha), typeof(EnddingStoryPlayer));
        EventDelegate.Add(fade.GetComponent<TweenAlpha>().onFinished, fade.GetComponent<EnddingStoryPlayer>().playEnddingStory);
        EnemyPrefab(Prefab("Character Prefabs/Enemy Prefabs/Enemy Default", typeof(Enemy)).GetComponent<Enemy>());
    }

    /// <summary>Fills the enemy prefab around its Enemy: her sprite, animator, speaker and one state object per state.</summary>
    public static void EnemyPrefab(Enemy e)
    {
        var root = e.gameObject;
        e.chaser = root.AddComponent<Chaser>();
        e.shooter = root.AddComponent<Shooter>();
        e.animator = Animator(root);
        e.sprite = e.animator.spriteAnimator.Sprite;
        e.sprite.gameObject.AddComponent<BoxCollider>();
        e.sprite.gameObject.AddComponent<ExpValueInput>().enemy = e.animator;
        e.flip = e.sprite.gameObject.AddComponent<CharacterFlip>();
        e.speaker = root.AddComponent<CharacterSpeaker>();
        e.speaker.textBalloon = Add("Balloon", root).AddComponent<UIWidget>();
        e.stateManager = Add("States", root).AddComponent<StateManager>();
        (e.messageTimer = root.AddComponent<CharacterMessageTimer>()).stateManager = e.stateManager;
        foreach (var state in new[] { "Enter", "Idle", "Walk", "Appeal", "Aimed", "Damage", "Go Away", "Erase" })
            Add(state, e.stateManager.gameObject, false).AddComponent(typeof(Enemy).Assembly.GetType("Enemy" + state.Replace(" ", "") + "State"));
    }

    /// <summary>Home: the field with its areas and dishes, the enemies, the hero, the item thrower and the buttons.</summary>
    static void Home(GameObject home)
    {
        var screen = home.AddComponent<HomeScreen>();
        screen.toucher = Add("Toucher", home).AddComponent<LaurelButton>();
        var field = Add("Field", home).AddComponent<HomeField>();
        Add("HomeFieldManager", home).AddComponent<HomeFieldManager>().field = field;
        field.movableArea = Area("Movable Area", field.gameObject, Vector3.zero, new Vector3(600, 400, 1));
        field.enemySpawnAreas = new[] { Area("Spawn Left", field.gameObject, new Vector3(-500, 0, 0), new Vector3(100, 400, 1)),
            Area("Spawn Right", field.gameObject, new Vector3(500, 0, 0), new Vector3(100, 400, 1)) };
        field.dishTable = Add("Dish Table", field.gameObject).AddComponent<DishTable>();
        var holder = Add("Dish Holder", field.dishTable.gameObject).AddComponent<DishHolder>();
        holder.dish = Add("Dish", holder.gameObject);
        Add("EnemyManager", home).AddComponent<EnemyManager>();

        var hero = Add("Hero", home).AddComponent<Hero>();
        Animator(hero.gameObject);
        hero.stateManager = Add("States", hero.gameObject).AddComponent<StateManager>();
        hero.stateManager.defaultState = "Idle";
        Add("Enter", hero.stateManager.gameObject, false);
        Add("Idle", hero.stateManager.gameObject, false);
        Add("HeroManager", home).AddComponent<HeroManager>().hero = hero;
        var boosterButton = Add("Consume Enemy Booster Button", home).AddComponent<TouchReporter>();
        boosterButton.target = Add("Hero Status", home).AddComponent<HeroStatusWidget>();
        boosterButton.clickMethod = "ConsumeEnemyBooster";
        var chest = Add("Treasure Chest Body Sprite", home).AddComponent<TouchReporter>();
        chest.target = phases.GetComponentsInChildren<TutorialPhaseGiveBooster>(true)[0]; // hides the arrow
        chest.clickMethod = "OnOpening";

        var items = Add("FieldItems", home).AddComponent<FieldItems>();
        items.gomiPrefab = Prefab("Gomi", typeof(FieldItemGomi));
        var shooter = screen.autoFieldItemShooter = Add("AutoFieldItemShooter", home).AddComponent<AutoFieldItemShooter>();
        shooter.fieldItemShooter = Add("FieldItemShooter", home).AddComponent<FieldItemShooter>();
        shooter.fieldItemShooter.transform.position = new Vector3(0, 300, 0);
        shooter.shootTargetAreas = new[] { field.movableArea };
        shooter.shootAreas = new[] { field.movableArea };
    }

    /// <summary>Story: the manager and its player with the widgets, tweens and fades it drives.</summary>
    static void Story(GameObject story)
    {
        Set(Add("Texture Loader", story).AddComponent<TextureStreamingAssetsLoader>(), "preloads", new string[0]);
        story.AddComponent<StoryManager>();
        var player = Fill(Add("Story Player", story).AddComponent<StoryPlayer>());
        var fade = (TweenAlpha)player.GetType().GetField("fadeOut", Fields).GetValue(player);
        fade.enabled = false;
        fade.gameObject.AddComponent<UISprite>();
        EventDelegate.Add(fade.onFinished, player.OnFadeOutFinished);
        ((TweenAlpha)player.GetType().GetField("fadeIn_Story", Fields).GetValue(player)).gameObject.SetActive(false);
        Set(player, "showWordUnits", true);
    }

    /// <summary>Lisa on the ending stage: she walks in, then a touch sets the ending going.</summary>
    static GameObject Lisa()
    {
        var lisa = Prefab("Lisa", typeof(EnddingEnemycontrol), typeof(TweenPosition));
        var control = lisa.GetComponent<EnddingEnemycontrol>();
        var sprite = Add("Lisa Sprite", lisa).AddComponent<UISprite>();
        sprite.gameObject.AddComponent<BoxCollider>();
        sprite.gameObject.AddComponent<UISpriteAnimation>();
        EventDelegate.Add(sprite.gameObject.AddComponent<UIEventTrigger>().onClick, control.LisaTouched);
        Set(control, "lisa", sprite);
        Set(control, "LisaMeta", Resources.Load<EnemyMetadata>("Metadatas/Enemy Metadatas/Lisa"));
        var walk = lisa.GetComponent<TweenPosition>();
        walk.from = new Vector3(-600, 0, 0);
        walk.to = Vector3.zero;
        walk.duration = 2f;
        EventDelegate.Add(walk.onFinished, control.Moved);
        return lisa;
    }

    static CharacterAnimator Animator(GameObject go)
    {
        var animator = go.AddComponent<CharacterAnimator>();
        animator.spriteAnimator = go.AddComponent<SpriteAnimator>();
        animator.spriteAnimator.Sprite = Add("Sprite", go).AddComponent<UISprite>();
        return animator;
    }

    static Area Area(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        var area = Add(name, parent).AddComponent<Area>();
        area.transform.position = position;
        area.GetComponent<BoxCollider>().size = size;
        return area;
    }

    static readonly List<(string, GameObject)> prefabs = new List<(string, GameObject)>();

    /// <summary>A prefab: a GameObject with the components, registered under its Resources path once it is built.</summary>
    public static GameObject Prefab(string path, params Type[] components)
    {
        var go = Add(path.Split('/').Last(), null, false);
        foreach (var type in components) go.AddComponent(type);
        prefabs.Add((path, go));
        return go;
    }

    public static GameObject Add(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>Sets a serialized field, public or not, as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Fields).SetValue(target, value);
    }

    /// <summary>Gives each empty behaviour field (but tweens of position) a child holding that behaviour, filled the same way.</summary>
    public static T Fill<T>(T c) where T : Component
    {
        foreach (var f in c.GetType().GetFields(Fields)
            .Where(f => f.FieldType.IsSubclassOf(typeof(MonoBehaviour)) && f.FieldType != typeof(TweenPosition) && f.GetValue(c) == null))
            f.SetValue(c, Fill(Add(f.Name, c.gameObject).AddComponent(f.FieldType)));
        return c;
    }
}
