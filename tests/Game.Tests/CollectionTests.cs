/*
 * Tests the collection screens. The constructor loads save models and metadata, registers prefabs
 * for dialogs, grid items and detail frames, and places Home, Collection and Collection Detail
 * under a ScreenRoot. Fill uses reflection to give every public GameObject or Component field, and
 * any private field named in the call, a child of its own, recursing into the components it adds.
 * This way each screen finds the references it reads. Enter switches to Home and then to
 * Collection so that entering the collection runs each time. Open selects a grid cell and returns
 * the detail screen's component of the requested type.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CollectionTests : EngineTest
{
    readonly ScreenRoot root;
    readonly CollectionScreen screen;
    readonly CollectionDetailScreen detail;
    readonly UIGrid grid;

    public CollectionTests()
    {
        // English picks the display names and condition text asserted below.
        Localization.language = "English";
        SaveData(typeof(LockedModel), typeof(CountModel), typeof(HeroModel), typeof(Enemies));
        Metadatas.Load(true);
        Dialogs();
        Prefab("Dialogs/Message Dialog", Fill(Make<MessageDialog>()));
        Prefab("Home/Voice Object", Make<AudioSource>());
        Prefab("Shop/new", Make<UISprite>("new"));
        Fill(Make<CollectionButtonControl>(), "CollectionButton", "ReturnButton");

        // ScreenRoot shares its object with the StateManager.
        root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        new GameObject("Home").transform.parent = root.transform;
        screen = State<CollectionScreen>("Collection");
        detail = State<CollectionDetailScreen>("Collection Detail");
        // With four items per line, the Staff grid pads its three staff with one "Fill" cell to
        // complete the row.
        grid = Make<UIGrid>(null, Make<UIScrollView>(null, screen.collectionGrid.transform).transform);
        grid.maxPerLine = 4;
        foreach (var type in new[] { "Enemy", "Staff", "Hero" })
        {
            var tab = new GameObject(type + " Tab");
            tab.transform.parent = screen.tabManager.transform;
            // Each tab button points at its own tab object, and each type gets a content frame and
            // a grid item prefab.
            Make<ChangeStateButton>(type, screen.tabManager.transform).to = tab;
            new GameObject(type + " Content Frame").transform.parent = screen.contentFrameManager.transform;
            Prefab("Collection/Collection Item " + type, Fill(Make<CollectionGridItem>()));
        }
        var enemy = Fill(Make<CollectionDetailFrameEnemy>());
        enemy.gameObject.tag = "Detail Frame Enemy";
        // The side story control's two private button fields are named, so Fill fills them as
        // well.
        Fill(Make<Story.SideStoryDialogControl>(null, enemy.transform), "sideStoryButton", "downLoadButton");
        Prefab("Collection/Detail Frame Enemy", enemy);
        Prefab("Collection/Detail Frame Staff", Fill(Make<CollectionDetailFrameStaff>()));
        Prefab("Collection/Detail Frame Hero", Fill(Make<CollectionDetailFrame>()));
    }

    static void Prefab(string path, Component c) { EngineHost.RegisterAsset(path, c.gameObject); }

    /// <summary>Fills public (and named) object/component fields; RarityStars gets a star template.</summary>
    static Component Fill(Component c, params string[] named)
    {
        // Only instance fields are looked at. A field qualifies if it is public or named, and if
        // it is a GameObject or a Component subtype.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(f =>
            (f.IsPublic || named.Contains(f.Name)) && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component)))))
        {
            var go = new GameObject(f.Name);
            go.transform.parent = c.transform;
            // A GameObject field gets the child itself, and a CharacterAnimator field gets a full
            // character rig under the child. Any other field gets a component of its type on the
            // child, filled in turn.
            f.SetValue(c, f.FieldType == typeof(GameObject) ? go
                : f.FieldType == typeof(CharacterAnimator) ? CharacterRig.Build(go.transform) : Fill(go.AddComponent(f.FieldType)));
            // The star template gets a StateManager with a "True" child, whose current state is
            // what Lit counts.
            if (f.Name == "starPrefab") new GameObject("True").transform.parent = go.AddComponent<StateManager>().transform;
        }
        return c;
    }

    T State<T>(string name) where T : Component
    {
        // Each screen is named as the state that ChangeScreen is later given.
        return (T)Fill(Off(name, root.transform).AddComponent<T>());
    }

    /// <summary>
    /// Counts the stars whose StateManager has a current state.
    /// </summary>
    static int Lit(RarityStars stars) { return stars.grid.GetChildList().Count(s => s.GetComponent<StateManager>().current); }

    static CharacterMetadata Meta(string id) { return Metadatas.SeekAssignables<CharacterMetadata>().First(m => m.id == id); }

    /// <summary>
    /// Padding cells read as "Fill"; other cells read as their item's id label.
    /// </summary>
    string[] Labels() { return grid.GetChildList().Select(c => c.name == "Fill" ? "Fill" : Item(c).idLabel.text).ToArray(); }

    static CollectionGridItem Item(Transform t) { return t.GetComponent<CollectionGridItem>(); }

    Transform Cell(int i) { return grid.transform.GetChild(i); }

    T Open<T>(int i)
    {
        Item(Cell(i)).OnSelect();
        // One frame lets the detail screen build its frame before the lookup.
        EngineHost.Step();
        return detail.GetComponentInChildren<T>();
    }

    void Enter(string tab = null)
    {
        root.ChangeScreen("Home");
        root.ChangeScreen("Collection");
        if (tab != null) screen.tabManager.transform.Find(tab).SendMessage("OnClick");
    }

    [Fact]
    public void EnemyGridDetailStepsDamageVoiceAndBack()
    {
        Meta("Enemy Student").ForceUnlock();
        Enter();
        Assert.Equal(new[] { "Student", "???" }, Labels().Take(2));
        // A locked entry shows "???" and a black image.
        Assert.Equal(Color.black, Item(Cell(1)).characterImage.color);
        Assert.Equal("Enemy Content Frame", screen.contentFrameManager.currentStateName);
        var frame = Open<CollectionDetailFrameEnemy>(0);
        Assert.Equal(new[] { "Student", "じょしせいと", "0" }, new[] { frame.displayNameLabel.text, frame.furiganaName.text, frame.defeatCountLabel.text });
        detail.Prev();
        detail.Next();
        // After Prev and then Next, the frame shows a locked entry's placeholder name and reading.
        Assert.Equal(new[] { "？？？", "？？？" }, new[] { frame.displayNameLabel.text, frame.furiganaName.text });
        detail.Prev();
        frame.playDamageVoice();
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());
        frame.animator.GetComponent<CharacterAnimationSwitcher>().SwitchAnimation();
        // The damage voice plays only after a tap has switched the animation, and then plays
        // student_scream_01.
        frame.playDamageVoice();
        Assert.Equal("student_scream_01", Object.FindObjectsOfType<AudioSource>().Single().clip.name);
    }

    [Fact]
    public void NewBadgeShowsOnceAfterUnlock()
    {
        Meta("Enemy Student").ForceUnlock();
        Enter();
        Meta("Enemy Track").ForceUnlock();
        Enter();
        Assert.Null(Cell(0).Find("new(Clone)"));
        // The new badge appears only on the newly unlocked Track cell. Opening its detail and
        // going back removes it.
        Assert.NotNull(Cell(1).Find("new(Clone)"));
        Open<object>(1);
        detail.ScreenBack();
        Assert.Null(Cell(1).Find("new(Clone)"));

        var frames = 0; // one content frame change a tab, however often the screen was entered
        screen.contentFrameManager.stateChanged += (s, a) => frames++;
        screen.tabManager.transform.Find("Staff").SendMessage("OnClick");
        Assert.Equal(1, frames);
    }

    [Fact]
    public void StaffTabPadsUnlocksByPartnerShowsConditionKeptBackFromDetail()
    {
        Linker.Get<Enemies>().AddDefeatCount((EnemyMetadata)Meta("Enemy Sport"));
        Enter("Staff");
        Assert.Equal(new[] { "???", "Maid", "???", "Fill" }, Labels());
        var frame = Open<CollectionDetailFrameStaff>(1);
        // The Maid's detail shows its display name, a touch count of 1 and two lit stars.
        Assert.Equal(new[] { "メイド喫茶の店員", "1" }, new[] { frame.displayNameLabel.text, frame.TouchCount.text });
        Assert.Equal(2, Lit(frame.stars));
        frame.ShowUnlockCondition();
        Assert.Equal("Defeat the partner 10 times to unlock", Linker.Get<MessageDialog>().body);
        detail.ScreenBack();
        // Going back from the detail keeps the Staff tab, but entering the screen again resets it
        // to the Enemy tab.
        Assert.Equal("Staff Tab", screen.tabManager.currentStateName);
        Enter();
        Assert.Equal("Enemy Tab", screen.tabManager.currentStateName);
        Meta("Hero Student").ForceUnlock();
        Enter("Hero");
        Assert.Equal("Breeze", Open<CollectionDetailFrame>(0).skillLabel.text);
        // The hero detail shows its skill, and the staff frame is no longer in the detail screen.
        Assert.Null(detail.GetComponentInChildren<CollectionDetailFrameStaff>());
    }
}
