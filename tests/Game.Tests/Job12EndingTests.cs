using System.Linq;
using System.Reflection;
using Story;
using UnityEngine;
using Xunit;

public class Job12EndingTests : EngineTest
{
    static void Set(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);

    static GameObject Prefab(string path, System.Type type)
    {
        var go = new GameObject(path);
        go.SetActive(false);
        go.AddComponent(type);
        EngineHost.RegisterAsset(path, go);
        go.SetActive(true);
        return go;
    }

    public override void Dispose()
    {
        foreach (var f in typeof(StoryManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
        base.Dispose();
    }

    [Fact]
    public void LisaIsTouchedOnceThenStory10IsPlayedThroughTheStoryScreen()
    {
        var models = Make<DataStorage>().gameObject;
        foreach (var t in new[] { typeof(LockedModel), typeof(CountModel), typeof(Models), typeof(Enemies) }) models.AddComponent(t);
        Models.Load();
        Metadatas.Load(true);
        var meta = Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == "Enemy Lisa");
        var menu = Make<ScreenMenu>().gameObject;
        Prefab("Effects/Wind 4", typeof(WindsControl));
        Prefab("Effects/Hit Effect 1", typeof(UIWidget));
        Prefab("Home/Voice Object", typeof(AudioSource));
        Prefab("Effects/EnddingFadeIn", typeof(EnddingStoryPlayer));
        var enemy = Prefab("Lisa", typeof(EnddingEnemycontrol));
        enemy.SetActive(false);
        var lisa = Make<UISprite>(null, enemy.transform);
        lisa.gameObject.AddComponent<BoxCollider>();
        lisa.gameObject.AddComponent<UISpriteAnimation>();
        Set(enemy.GetComponent<EnddingEnemycontrol>(), "lisa", lisa);
        Set(enemy.GetComponent<EnddingEnemycontrol>(), "LisaMeta", meta);
        enemy.SetActive(true);
        var root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        new GameObject("Story").transform.parent = root.transform;
        var stage = new GameObject("EnddingStage");
        stage.transform.parent = root.transform;
        stage.SetActive(false);
        Set(stage.AddComponent<EnddingStageControl>(), "EnemyForEndding", enemy);

        root.ChangeScreen("EnddingStage");
        var control = stage.GetComponentInChildren<EnddingEnemycontrol>();
        lisa = control.GetComponentInChildren<UISprite>();
        Assert.False(menu.activeSelf || lisa.collider.enabled);
        control.Moved();
        Assert.True(lisa.collider.enabled && !lisa.GetComponent<UISpriteAnimation>().enabled && lisa.spriteName == "Stand_0");
        control.LisaTouched();
        control.LisaTouched();
        Assert.Equal((1, false), (Linker.Get<Enemies>().GetDefeatCount(meta), meta.isLocked));
        Assert.Same(control.gameObject, control.GetComponentsInChildren<WindsControl>().Single().lastEnemy);
        EngineHost.Run(0.55f);
        Assert.Equal(("Damage_1", "lisa_scream_01"), (lisa.spriteName, Object.FindObjectOfType<AudioSource>().clip.name));
        Assert.NotNull(GameObject.Find("Effects/Hit Effect 1(Clone)"));
        EngineHost.Run(1f);
        Assert.Equal(("Damage_0", "true", "false"), (lisa.spriteName, PlayerPrefs.GetString("EnddingEnd"), PlayerPrefs.GetString("EnddingStart")));
        control.GetComponentInChildren<EnddingStoryPlayer>().playEnddingStory();
        EngineHost.Run(1.05f);
        var flags = new StoryManager();
        Assert.Equal(("Story", true, "Story10"), (root.stateManager.currentStateName, flags.isEnddingFlag, flags.enddingStory._Name));
    }
}
