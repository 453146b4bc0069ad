using System.IO;
using System.Linq;
using System.Reflection;
using Story;
using UnityEngine;
using Xunit;

public class Job11SideStoryTests : EngineTest
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    static T Get<T>(object o, string f) => (T)o.GetType().GetField(f, All).GetValue(o);
    static void Set(object o, string f, object v) => o.GetType().GetField(f, All).SetValue(o, v);

    static T Fill<T>(T c) where T : Component
    {
        foreach (var f in c.GetType().GetFields(All).Where(f => f.FieldType.IsSubclassOf(typeof(MonoBehaviour)) && f.GetValue(c) == null))
        {
            var go = new GameObject(f.Name);
            go.transform.parent = c.transform;
            f.SetValue(c, Fill(go.AddComponent(f.FieldType)));
        }
        return c;
    }

    [Fact]
    public void UnlockedChapterGetsItsBundlePlaysAndReturnsToItsEnemy()
    {
        foreach (var f in typeof(StoryManager).GetFields(All).Concat(typeof(DownLoadCenter).GetFields(All)).Where(f => f.IsStatic))
            f.SetValue(null, f.FieldType == typeof(bool) ? f.Name.StartsWith("tried") : null);
        // Bundles count as downloaded (job 22 fetches them): no network.
        File.WriteAllText(saveFolder + "/fileVersions.json", "{\"BGM\":\"1\",\"SE\":\"1\",\"SideStoryStudent1\":\"1\"}");
        var models = Make<DataStorage>().gameObject;
        foreach (var t in new[] { typeof(LockedModel), typeof(CountModel), typeof(Models), typeof(Enemies) }) models.AddComponent(t);
        Models.Load();
        Metadatas.Load(true);
        var student = Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == "Enemy Student");
        Linker.Get<Enemies>().AddDefeatCount(student);
        Make<ScreenMenu>();
        Make<UIPanel>().gameObject.tag = "AppDialog";
        var root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        var story = Make<StoryManager>("Story", root.transform);
        story.gameObject.tag = "Story";
        story.gameObject.SetActive(false);
        var player = Fill(Make<StoryPlayer>(null, story.transform));
        Get<TweenAlpha>(player, "fadeOut").gameObject.AddComponent<UISprite>();
        var detail = new GameObject("Collection Detail");
        detail.transform.parent = root.transform;
        root.ChangeScreen("Collection Detail");
        var frame = Make<CollectionDetailFrameEnemy>(null, detail.transform);
        frame.gameObject.tag = "Detail Frame Enemy";
        frame._metadata = student;
        var control = Fill(Make<SideStoryDialogControl>(null, detail.transform));
        var chapter = Make<SideStoryPlayer>();
        var down = Make<DownLoadCenter>(null, chapter.transform);
        down.gameObject.SetActive(false);
        Set(down, "DowningDialog", Make<UIPanel>().gameObject);
        Set(chapter, "downLoad", down);
        Set(Fill(chapter), "_enemies", new[] { student });
        chapter.gameObject.AddComponent<UIEventTrigger>();
        var menu = Make<StoryMenuItem>();
        menu.chapterItem = chapter;
        menu.selectDialog = Make<UIGrid>(null, new GameObject().transform).transform.parent.gameObject;
        EngineHost.RegisterAsset("Story/SideStoryMenuItem", menu.gameObject);
        EngineHost.RegisterAsset("Chapter", chapter.gameObject);
        EngineHost.RegisterAsset("Select", menu.selectDialog);
        EngineHost.Step();

        control.CreateSideStoryMenuItem();
        var items = detail.GetComponentsInChildren<SideStoryPlayer>();
        Assert.Equal(new[] { false, true }, items.Select(i => i.Lock));
        Assert.Equal("5回", Get<UILabel>(items[1], "unlockLabel").text);
        items[1].SendMessage("OnClick");
        items[0].SendMessage("OnClick");
        for (int i = 0; i < 30 && !story.gameObject.activeSelf; i++) EngineHost.Step();
        Assert.Equal(("SideStoryStudent1", null), (Get<Story.Story>(story, "playing")._Name, Get<DownLoadCenter>(items[1], "downLoad").story));
        player.OnFadeOutFinished();
        Assert.True(detail.activeSelf);
    }
}
