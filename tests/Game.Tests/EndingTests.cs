/*
 * Tests the ending stage with Lisa. It loads the save models and metadata, registers the effect,
 * voice and fade prefabs, and builds an inactive Lisa prefab whose control points at a sprite with
 * a collider. It also builds a ScreenRoot with Story and EnddingStage children. After changing to
 * the ending stage, the test calls Moved and then LisaTouched twice and steps time. It checks the
 * defeat count, the unlock, the wind, sprite, voice clip and PlayerPrefs flags. Finally, playing
 * the ending story must switch to the Story screen with Story10 set.
 */
using System.Linq;
using Story;
using UnityEngine;
using Xunit;

public class EndingTests : EngineTest
{
    [Fact]
    public void LisaIsTouchedOnceThenStory10IsSetForTheStoryScreen()
    {
        SaveData(typeof(LockedModel), typeof(CountModel), typeof(Enemies));
        Metadatas.Load(true);
        var meta = Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == "Enemy Lisa");
        var menu = Make<ScreenMenu>().gameObject;
        // Each path gets a new object carrying the component type paired with it, so the stage
        // finds what it loads.
        foreach (var (p, t) in new[] { ("Effects/Wind 4", typeof(WindsControl)), ("Effects/Hit Effect 1", typeof(UIWidget)), ("Home/Voice Object", typeof(AudioSource)), ("Effects/EnddingFadeIn", typeof(EnddingStoryPlayer)) })
            EngineHost.RegisterAsset(p, new GameObject(p).AddComponent(t).gameObject);
        // Lisa's root stays inactive, so EnddingEnemycontrol wakes only after its "lisa" and
        // "LisaMeta" fields are set.
        var enemy = Off("Lisa");
        var lisa = Make<UISprite>(null, enemy.transform);
        lisa.gameObject.AddComponent<BoxCollider>();
        Set(enemy.AddComponent<EnddingEnemycontrol>(), "lisa", lisa);
        Set(enemy.GetComponent<EnddingEnemycontrol>(), "LisaMeta", meta);
        lisa.gameObject.AddComponent<UISpriteAnimation>();
        // The stage works on a copy of this registered prefab, which is why the control and Lisa's
        // sprite are looked up again under the stage.
        EngineHost.RegisterAsset("Lisa", enemy);
        enemy.SetActive(true);
        var root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        new GameObject("Story").transform.parent = root.transform;
        var stage = Off("EnddingStage", root.transform);
        Set(stage.AddComponent<EnddingStageControl>(), "EnemyForEndding", enemy);

        root.ChangeScreen("EnddingStage");
        var control = stage.GetComponentInChildren<EnddingEnemycontrol>();
        lisa = control.GetComponentInChildren<UISprite>();
        // Entering the ending stage hides the menu, and Lisa cannot be touched until Moved.
        Assert.False(menu.activeSelf || lisa.collider.enabled);
        control.Moved();
        Assert.True(lisa.collider.enabled && lisa.spriteName == "Stand_0");
        // The second touch must change nothing: the defeat is counted once, Lisa is unlocked and
        // only one wind appears.
        control.LisaTouched();
        control.LisaTouched();
        Assert.Equal((1, false, 1), (Linker.Get<Enemies>().GetDefeatCount(meta), meta.isLocked, control.GetComponentsInChildren<WindsControl>().Length));
        EngineHost.Run(1.55f);
        // After 1.55 s Lisa shows her damage sprite and scream, "EnddingEnd" is "true" and
        // "EnddingStart" is "false".
        Assert.Equal(("Damage_0", "lisa_scream_01", "true", "false"), (lisa.spriteName, Object.FindObjectOfType<AudioSource>().clip.name, PlayerPrefs.GetString("EnddingEnd"), PlayerPrefs.GetString("EnddingStart")));
        control.GetComponentInChildren<EnddingStoryPlayer>().playEnddingStory();
        EngineHost.Run(1.05f);
        // A new StoryManager reads the ending flag and the story it set.
        var flags = new StoryManager();
        Assert.Equal(("Story", true, "Story10"), (root.stateManager.currentStateName, flags.isEnddingFlag, flags.enddingStory._Name));
    }
}
