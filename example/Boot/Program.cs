// Boot example: plays Unity's part for the game's start. It builds the boot scene in code, registers the
// prefabs the game loads, runs ten simulated seconds and prints the log and every screen change.
// Usage: dotnet run --project example/Boot -- [save folder]   (a second run continues the first)
using System;
using System.IO;
using System.Reflection;
using SpriteAnimations;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "bootsave");

        // Prefab loaded by BootScreen.
        var menu = Add("Menu");
        menu.AddComponent<ScreenMenu>();
        EngineHost.RegisterAsset("Menu", menu);

        // Saved data: the storage, every model and the version-up hook (awake before BootScreen loads).
        var models = Add("Models");
        models.AddComponent<DataStorage>().fileName = "SaveData";
        models.AddComponent<Models>();
        models.AddComponent<HeroModel>();
        models.AddComponent<CountModel>();
        models.AddComponent<InventoryModel>();
        models.AddComponent<LockedModel>();
        models.AddComponent<TutorialModel>();
        models.AddComponent<FieldWaveModel>();
        models.AddComponent<CacheModel>();
        models.AddComponent<UnityAdsDialogControl>();
        models.AddComponent<VersionUpReviewRequestSettingReset>();

        // Services, ads and their plug-in stand-ins.
        Add("IAPTransaction").AddComponent<IAPTransaction>();
        Add("PlayerTracker").AddComponent<PlayerTracker>();
        Add("AudiosControlCenter").AddComponent<AudiosControlCenter>();
        Add("Inventory").AddComponent<Inventory>();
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

        var bgmDownload = Add("BgmDownLoad", null, false);
        bgmDownload.tag = "BgmDownLoad";
        var downLoadCenter = bgmDownload.AddComponent<DownLoadCenter>();
        downLoadCenter.isBgmDownLoadObj = true;
        downLoadCenter.enabled = false;
        bgmDownload.SetActive(true);

        var appDialogs = Add("AppDialogs");
        appDialogs.tag = "AppDialog";
        appDialogs.AddComponent<AppDialogs>().root = Add("DialogRoot", appDialogs).AddComponent<DialogRoot>();

        // Tutorial: one inactive state per phase.
        var tutorial = Add("TutorialManager");
        var phases = tutorial.AddComponent<StateManager>();
        tutorial.AddComponent<TutorialManager>().stateManager = phases;
        Add("Prologue", tutorial, false).AddComponent<TutorialPhasePrologue>();
        Add("FirstStory", tutorial, false).AddComponent<TutorialPhaseFirstStory>();
        Add("EnterHero", tutorial, false).AddComponent<TutorialPhaseEnterHero>();
        Add("DefeatEnemy", tutorial, false).AddComponent<TutorialPhaseDefeatEnemy>();
        Add("EatDish", tutorial, false).AddComponent<TutorialPhaseEatDish>();
        Add("GiveBooster", tutorial, false).AddComponent<TutorialPhaseGiveBooster>();
        Add("UseBooster", tutorial, false).AddComponent<TutorialPhaseUseBooster>();
        Add("Completed", tutorial, false).AddComponent<TutorialPhaseCompleted>();

        // UI: the screens are inactive states of ScreenRoot; the boot screen is shown first.
        var ui = Add("UIRoot");
        ui.AddComponent<UIRoot>();
        var screens = Add("ScreenRoot", ui);
        var screenStates = screens.AddComponent<StateManager>();
        screenStates.defaultState = "Boot";
        screenStates.stateChanged += (sender, e) => Console.WriteLine("== screen: " + (e.from ?? "(none)") + " -> " + e.to);
        screens.AddComponent<ScreenRoot>();
        screens.AddComponent<ChangeScreenEventRegister>();
        var boot = Add("Boot", screens, false);
        var hero = Add("Loading Hero", boot);
        var spriteAnimator = hero.AddComponent<SpriteAnimator>();
        spriteAnimator.Sprite = hero.AddComponent<UISprite>();
        var bootScreen = boot.AddComponent<BootScreen>();
        bootScreen.animator = hero.AddComponent<CharacterAnimator>();
        bootScreen.animator.spriteAnimator = spriteAnimator;
        bootScreen.Lisa = Resources.Load<EnemyMetadata>("Metadatas/Enemy Metadatas/Lisa");
        foreach (var name in new[] { "Home", "Collection", "Collection Detail", "Story", "EnddingStage" })
        {
            Add(name, screens, false);
        }
        Add("Prologue", screens, false).AddComponent<PrologueScreen>();

        EngineHost.Run(10f);

        Console.WriteLine("== after " + Time.time.ToString("0.0") + " s: screen " + screenStates.currentStateName
            + ", tutorial phase " + phases.currentStateName + ", loading hero " + bootScreen.animator.characterMetadata.id
            + ", free boosters " + Linker.Get<Inventory>().freeEnemyBooster.count + ", save folder " + Application.persistentDataPath);
    }

    static GameObject Add(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>Sets a private serialized field, as the scene file would.</summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
