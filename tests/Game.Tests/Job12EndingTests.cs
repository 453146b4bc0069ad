using System.Linq;
using System.Reflection;
using Story;
using UnityEngine;
using Xunit;

public class Job12EndingTests : EngineTest
{
    static void ClearStoryFlags()
    {
        foreach (var f in typeof(StoryManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null);
    }

    public override void Dispose() { ClearStoryFlags(); base.Dispose(); }

    static GameObject Prefab(string path, System.Type type)
    {
        var go = new GameObject(System.IO.Path.GetFileName(path));
        go.SetActive(false);
        go.AddComponent(type);
        EngineHost.RegisterAsset(path, go);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void LisaIsTouchedOnceThenTheEndingStoryFollows()
    {
        ClearStoryFlags();
        var models = Make<DataStorage>().gameObject;
        foreach (var t in new[] { typeof(LockedModel), typeof(CountModel), typeof(Models), typeof(Enemies) }) models.AddComponent(t);
        Models.Load();
        Metadatas.Load(true);
        var meta = Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == "Enemy Lisa");
        var menu = Make<ScreenMenu>().gameObject;
        Prefab("Effects/Wind 4", typeof(WindsControl));
        Prefab("Effects/Hit Effect 1", typeof(Transform));
        Prefab("Home/Voice Object", typeof(AudioSource));
        Prefab("Effects/EnddingFadeIn", typeof(EnddingStoryPlayer));
        var enemy = Prefab("Lisa", typeof(EnddingEnemycontrol));
        enemy.SetActive(false);
        var lisa = Make<UISprite>("lisa", enemy.transform);
        lisa.gameObject.AddComponent<BoxCollider>();
        lisa.gameObject.AddComponent<UISpriteAnimation>();
        var control = enemy.GetComponent<EnddingEnemycontrol>();
        foreach (var (f, v) in new (string, object)[] { ("lisa", lisa), ("LisaMeta", meta) })
            typeof(EnddingEnemycontrol).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, v);
        enemy.SetActive(true);
        var root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        new GameObject("Story").transform.parent = root.transform;
        var stage = Make<Transform>("EnddingStage", root.transform).gameObject;
        stage.SetActive(false);
        typeof(EnddingStageControl).GetField("EnemyForEndding", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(stage.AddComponent<EnddingStageControl>(), enemy);

        root.ChangeScreen("EnddingStage");
        control = stage.GetComponentInChildren<EnddingEnemycontrol>();
        lisa = control.GetComponentInChildren<UISprite>();
        Assert.False(menu.activeSelf || lisa.collider.enabled);
        control.Moved();
        Assert.True(lisa.collider.enabled && !lisa.GetComponent<UISpriteAnimation>().enabled);
        Assert.Equal("Stand_0", lisa.spriteName);
        control.LisaTouched();
        control.LisaTouched();
        Assert.Equal(1, Linker.Get<Enemies>().GetDefeatCount(meta));
        Assert.False(meta.isLocked);
        Assert.Same(control.gameObject, control.GetComponentsInChildren<WindsControl>().Single().lastEnemy);
        EngineHost.Run(0.55f);
        Assert.Equal("Damage_1", lisa.spriteName);
        Assert.Equal("lisa_scream_01", Object.FindObjectOfType<AudioSource>().clip.name);
        Assert.NotNull(control.transform.Find("Hit Effect 1(Clone)"));
        EngineHost.Run(1f);
        Assert.Equal("Damage_0", lisa.spriteName);
        Assert.Equal(("true", "false"), (PlayerPrefs.GetString("EnddingEnd"), PlayerPrefs.GetString("EnddingStart")));

        control.GetComponentInChildren<EnddingStoryPlayer>().playEnddingStory();
        EngineHost.Run(0.9f);
        Assert.Equal("EnddingStage", root.stateManager.currentStateName);
        EngineHost.Run(0.2f);
        Assert.Equal("Story", root.stateManager.currentStateName);
        var flags = new StoryManager();
        Assert.True(flags.isEnddingFlag);
        Assert.Equal("Story10", flags.enddingStory._Name);
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
    }
}
