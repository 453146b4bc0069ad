using System.Linq;
using UnityEngine;
using Xunit;

public class Job14CollectionTests : EngineTest
{
    readonly ScreenRoot root;
    readonly CollectionScreen screen;
    readonly CollectionDetailScreen detail;
    readonly UIGrid grid;

    public Job14CollectionTests()
    {
        Localization.language = "English";
        var models = Make<DataStorage>("Models").gameObject;
        models.AddComponent<LockedModel>(); models.AddComponent<CountModel>(); models.AddComponent<HeroModel>();
        models.AddComponent<Models>(); models.AddComponent<Enemies>();
        Models.Load();
        Metadatas.Load(true);
        Make<AppDialogs>().root = Make<DialogRoot>();
        var dialog = Make<MessageDialog>();
        dialog.titleLabel = L(dialog); dialog.bodyLabel = L(dialog);
        EngineHost.RegisterAsset("Dialogs/Message Dialog", dialog.gameObject);
        EngineHost.RegisterAsset("Shop/new", new GameObject("new"));
        EngineHost.RegisterAsset("Home/Voice Object", Make<AudioSource>().gameObject);
        var buttons = Make<CollectionButtonControl>();
        CharacterRig.Set(buttons, "CollectionButton", new GameObject("C"));
        CharacterRig.Set(buttons, "ReturnButton", new GameObject("R"));

        root = Make<StateManager>("Screens").gameObject.AddComponent<ScreenRoot>();
        foreach (var name in new[] { "Home", "Collection", "Collection Detail" })
            new GameObject(name).transform.parent = root.transform;
        foreach (var state in root.stateManager.states) state.SetActive(false);
        screen = root.transform.Find("Collection").gameObject.AddComponent<CollectionScreen>();
        screen.tabManager = Make<TabManager>("Tabs", screen.transform);
        screen.contentFrameManager = Make<StateManager>("Frames", screen.transform);
        screen.collectionGrid = Make<CollectionGrid>("Grid", screen.transform);
        grid = Make<UIGrid>("UIGrid", Make<UIScrollView>("Scroll", screen.collectionGrid.transform).transform);
        grid.maxPerLine = 4;
        detail = root.transform.Find("Collection Detail").gameObject.AddComponent<CollectionDetailScreen>();
        detail.prevButton = new GameObject("Prev");
        detail.nextButton = new GameObject("Next");

        foreach (var type in new[] { "Enemy", "Staff", "Hero" })
        {
            var tab = new GameObject(type + " Tab");
            tab.transform.parent = screen.tabManager.transform;
            Make<ChangeStateButton>(type, screen.tabManager.transform).to = tab;
            new GameObject(type + " Content Frame").transform.parent = screen.contentFrameManager.transform;
            var item = Make<CollectionGridItem>();
            item.idLabel = L(item);
            item.characterImage = Make<UITexture>(null, item.transform);
            EngineHost.RegisterAsset("Collection/Collection Item " + type, item.gameObject);
        }
        var enemy = Make<CollectionDetailFrameEnemy>();
        enemy.gameObject.tag = "Detail Frame Enemy";
        enemy.animator = CharacterRig.Build(enemy.transform);
        enemy.SNSButtons = L(enemy).gameObject;
        enemy.displayNameLabel = L(enemy); enemy.commentLabel = L(enemy); enemy.defeatCountLabel = L(enemy); enemy.furiganaName = L(enemy);
        enemy.englishNameSprite = Make<UISprite>(null, enemy.transform);
        enemy.rarityStars = Stars(enemy);
        var side = Make<Story.SideStoryDialogControl>(null, enemy.transform);
        CharacterRig.Set(side, "sideStoryButton", Make<UISprite>(null, side.transform));
        CharacterRig.Set(side, "downLoadButton", Make<UISprite>(null, side.transform));
        EngineHost.RegisterAsset("Collection/Detail Frame Enemy", enemy.gameObject);
        var staff = Make<CollectionDetailFrameStaff>();
        staff.animator = CharacterRig.Build(staff.transform);
        staff.TouchCount = L(staff); staff.displayNameLabel = L(staff); staff.commentLabel = L(staff);
        staff.SnsButton = L(staff).gameObject;
        staff.stars = Stars(staff);
        EngineHost.RegisterAsset("Collection/Detail Frame Staff", staff.gameObject);
        var hero = Make<CollectionDetailFrame>();
        hero.animator = CharacterRig.Build(hero.transform);
        hero.orderLabel = L(hero); hero.displayNameLabel = L(hero); hero.commentLabel = L(hero); hero.skillLabel = L(hero);
        EngineHost.RegisterAsset("Collection/Detail Frame Hero", hero.gameObject);
        root.ChangeScreen("Home");
    }

    public override void Dispose()
    {
        Localization.language = null;
        base.Dispose();
    }

    static UILabel L(Component parent) { return Make<UILabel>(null, parent.transform); }

    static RarityStars Stars(Component parent)
    {
        var stars = Make<RarityStars>(null, parent.transform);
        stars.grid = Make<UIGrid>(null, stars.transform);
        var star = Make<StateManager>("Star");
        new GameObject("True").transform.parent = star.transform;
        EngineHost.RegisterAsset("Star", stars.starPrefab = star.gameObject);
        return stars;
    }

    static int Lit(RarityStars stars)
    {
        return stars.grid.GetChildList().Count(s => s.GetComponent<StateManager>().currentStateName == "True");
    }

    static CharacterMetadata Meta(string id) { return Metadatas.SeekAssignables<CharacterMetadata>().First(m => m.id == id); }

    string[] Labels() { return grid.GetChildList().Select(c => c.name == "Fill" ? "Fill" : c.GetComponent<CollectionGridItem>().idLabel.text).ToArray(); }

    CollectionGridItem Item(int i) { return grid.GetChildList()[i].GetComponent<CollectionGridItem>(); }

    T Open<T>(int i) where T : Component
    {
        Item(i).OnSelect();
        EngineHost.Step();
        return detail.GetComponentInChildren<T>();
    }

    void Reenter()
    {
        root.ChangeScreen("Home");
        root.ChangeScreen("Collection");
    }

    [Fact]
    public void Collection_lists_enemies_opens_a_detail_steps_through_and_returns()
    {
        Meta("Enemy Student").ForceUnlock();
        root.ChangeScreen("Collection");
        Assert.Equal(9, Labels().Length);
        Assert.Equal(new[] { "Student", "???" }, Labels().Take(2));
        Assert.Equal(Color.black, Item(1).characterImage.color);
        Assert.Equal("Enemy Content Frame", screen.contentFrameManager.currentStateName);

        var frame = Open<CollectionDetailFrameEnemy>(0);
        Assert.Equal(new[] { "Student", "じょしせいと", "0" }, new[] { frame.displayNameLabel.text, frame.furiganaName.text, frame.defeatCountLabel.text });
        Assert.Equal(1, Lit(frame.rarityStars));
        Assert.False(detail.prevButton.activeSelf);
        detail.Next();
        Assert.Equal(new[] { "？？？", "？？？" }, new[] { frame.displayNameLabel.text, frame.furiganaName.text });
        Assert.Equal(Color.black, frame.animator.spriteAnimator.Sprite.color);
        Assert.False(frame.SNSButtons.activeSelf);
        detail.Prev();
        Assert.Equal("Student", frame.displayNameLabel.text);
        detail.ScreenBack();
        Assert.Equal("Collection", root.stateManager.currentStateName);
    }

    [Fact]
    public void Tab_lists_its_type_padded_to_a_row_and_is_kept_only_when_back_from_the_detail()
    {
        Meta("Hero Student").ForceUnlock();
        root.ChangeScreen("Collection");
        screen.tabManager.transform.Find("Hero").SendMessage("OnClick");
        Assert.Equal(new[] { "Student", "Fill", "Fill", "Fill" }, Labels());
        var frame = Open<CollectionDetailFrame>(0);
        Assert.Equal(new[] { "1", "Breeze" }, new[] { frame.orderLabel.text, frame.skillLabel.text });
        Assert.False(detail.prevButton.activeSelf || detail.nextButton.activeSelf);
        detail.ScreenBack();
        Assert.Equal("Hero Tab", screen.tabManager.currentStateName);
        Reenter();
        Assert.Equal("Enemy Tab", screen.tabManager.currentStateName);
        Assert.Equal(9, Labels().Length);
    }

    [Fact]
    public void New_badge_shows_once_for_an_entry_seen_locked()
    {
        Meta("Enemy Student").ForceUnlock();
        root.ChangeScreen("Collection");
        Meta("Enemy Track").ForceUnlock();
        Reenter();
        Assert.Null(Item(0).transform.Find("new(Clone)"));
        Assert.NotNull(Item(1).transform.Find("new(Clone)"));
        Open<CollectionDetailFrameEnemy>(1);
        detail.ScreenBack();
        Reenter();
        Assert.Null(Item(1).transform.Find("new(Clone)"));
    }

    [Fact]
    public void Staff_unlocks_with_a_partner_defeat_and_shows_her_unlock_condition()
    {
        Linker.Get<Enemies>().AddDefeatCount((EnemyMetadata)Meta("Enemy Sport"));
        root.ChangeScreen("Collection");
        screen.tabManager.transform.Find("Staff").SendMessage("OnClick");
        Assert.Equal(new[] { "???", "Maid", "???", "Fill" }, Labels());
        var frame = Open<CollectionDetailFrameStaff>(1);
        Assert.Equal(new[] { "メイド喫茶の店員", "1" }, new[] { frame.displayNameLabel.text, frame.TouchCount.text });
        Assert.Equal(2, Lit(frame.stars));
        frame.ShowUnlockCondition();
        var dialog = Linker.Get<MessageDialog>();
        Assert.Equal(new[] { "Unlock condition", "Defeat the partner 10 times to unlock" }, new[] { dialog.title, dialog.body });
    }

    [Fact]
    public void Enemy_steps_stop_at_the_first_listed_and_the_last_and_a_reopened_detail_holds_one_frame()
    {
        root.ChangeScreen("Collection");
        Open<CollectionDetailFrameEnemy>(0);
        detail.Prev();
        Assert.Equal("Enemy Student", DebuSNSButtonModifier.currentMetadata.id);
        for (int i = 0; i < 8; i++) detail.Next();
        Assert.Equal("Enemy Lisa", DebuSNSButtonModifier.currentMetadata.id);
        Assert.False(detail.nextButton.activeSelf);
        detail.ScreenBack();
        EngineHost.Step();
        Open<CollectionDetailFrameEnemy>(1);
        Assert.Single(detail.GetComponentsInChildren<CollectionDetailFrameEnemy>());
        Assert.Equal("Enemy Track", Linker.Get<Story.SideStoryDialogControl>().enemyMeta.id);
    }

    [Fact]
    public void Tapping_the_enemy_plays_her_damage_voice_only_on_a_damage_frame()
    {
        Meta("Enemy Student").ForceUnlock();
        root.ChangeScreen("Collection");
        var frame = Open<CollectionDetailFrameEnemy>(0);
        frame.playDamageVoice();
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());
        frame.animator.GetComponent<CharacterAnimationSwitcher>().SwitchAnimation();
        frame.playDamageVoice();
        Assert.Equal("student_scream_01", Object.FindObjectsOfType<AudioSource>().Single().clip.name);
    }
}
