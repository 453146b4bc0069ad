/*
 * Tests character animation on a rig that CharacterRig builds the way a detail frame holds a
 * character image. Each test gets a new rig with Sport enemy metadata, registers fake atlases
 * through Atlas, and advances time with EngineHost.Run. The tests then check which sprite frame,
 * atlas and animation are current after a play call or a tap. Enemy metadata resolves one atlas
 * holding every animation's frames. Staff metadata resolves one atlas per animation.
 */
using System.Linq;
using SpriteAnimations;
using UnityEngine;
using Xunit;

/// <summary>Scene pieces for the collection and animation tests.</summary>
static class CharacterRig
{
    /// <summary>A character image as a detail frame holds it: sprite, animator and tap switcher.</summary>
    public static CharacterAnimator Build(Transform parent)
    {
        var go = new GameObject("Character") { tag = "Character Frame" };
        go.transform.parent = parent;
        go.AddComponent<BoxCollider>();
        var animator = go.AddComponent<CharacterAnimator>();
        animator.spriteAnimator = go.AddComponent<SpriteAnimator>();
        animator.spriteAnimator.Sprite = go.AddComponent<UISprite>();
        // The switcher's image field points at the rig's own object, so a tap switches this
        // animator.
        EngineTest.Set(go.AddComponent<CharacterAnimationSwitcher>(), "image", go);
        return animator;
    }
}

public class AnimationTests : EngineTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from a fresh rig.
    /// </summary>
    readonly CharacterAnimator animator;
    /// <summary>
    /// Both are read through the animator on each use instead of being cached.
    /// </summary>
    UISprite sprite { get { return animator.spriteAnimator.Sprite; } }
    CharacterAnimationSwitcher switcher { get { return animator.GetComponent<CharacterAnimationSwitcher>(); } }

    public AnimationTests()
    {
        animator = CharacterRig.Build(null);
        // This is the default character; tests that need another type replace the metadata before
        // playing.
        animator.characterMetadata = Resources.Load<CharacterMetadata>("Metadatas/Enemy Metadatas/Sport");
    }

    /// <summary>
    /// The atlas is named after the last path segment and gets one empty sprite entry per given
    /// name. It is registered at the path so the animator's load finds it, e.g. "…/Enemy Sport
    /// Animation Atlas" gives an atlas named "Enemy Sport Animation Atlas".
    /// </summary>
    static UIAtlas Atlas(string path, params string[] sprites)
    {
        var atlas = ScriptableObject.CreateInstance<UIAtlas>();
        atlas.name = path.Split('/').Last();
        atlas.spriteList = sprites.Select(s => new UISpriteData { name = s }).ToList();
        EngineHost.RegisterAsset(path, atlas);
        return atlas;
    }

    [Fact]
    public void EnemyAtlasPlaysAtMetadataFpsAndTapRunsWalkDamageWalkForEnemyAndHero()
    {
        var atlas = Atlas("Character Animation Atlases/Enemy/Sport/Enemy Sport Animation Atlas", "Walk_0", "Walk_1", "Walk_2", "Walk_3", "Damage_0");
        Assert.Equal(8, animator.PlayAnimation("Walk", true).fps);
        Assert.Same(atlas, sprite.atlas);
        // At the metadata's 8 fps a frame lasts 0.125 s, so 0.2 s lands in the second frame: 0.2 /
        // 0.125 = 1.6, which gives Walk_1.
        EngineHost.Run(0.2f);
        Assert.Equal("Walk_1", sprite.spriteName);
        switcher.SwitchAnimation();
        Assert.Equal("Damage_0", sprite.spriteName);
        // While Damage plays, the collider stays off. After it ends, walking restarts from Walk_0
        // and the collider comes back on.
        Assert.False(animator.collider.enabled);
        EngineHost.Run(1.1f);
        Assert.Equal("Walk_0", sprite.spriteName);
        Assert.True(animator.collider.enabled);
        // With hero metadata the same tap also ends back on Walk with the collider enabled.
        animator.characterMetadata = Resources.Load<CharacterMetadata>("Metadatas/Hero Metadatas/Student");
        switcher.SwitchAnimation();
        EngineHost.Run(1.1f);
        Assert.Equal("Walk", animator.currentAnimationName);
        Assert.True(animator.collider.enabled);
    }

    [Fact]
    public void OtherTypesUseAnAtlasPerAnimationAndSkipUnknownNames()
    {
        animator.characterMetadata = Resources.Load<CharacterMetadata>("Metadatas/Staff Metadatas/Maid");
        var walk = Atlas("Character Atlases/Staff Atlases/Maid/Staff Maid Walk Atlas", "Walk_0", "Walk_1", "Walk_2");
        // No Damage atlas is registered for the Maid, so the sprite keeps no atlas.
        animator.PlayAnimation("Damage");
        Assert.Null(sprite.atlas);
        animator.PlayAnimation("Walk", true, 0.5f);
        EngineHost.Run(0.3f);
        Assert.Equal("Walk_1", sprite.spriteName);
        // An unknown name gives null and leaves the current animation and atlas as they were.
        Assert.Null(animator.PlayAnimation("Windy"));
        Assert.Equal("Walk", animator.currentAnimationName);
        Assert.Same(walk, sprite.atlas);
    }

    [Fact]
    public void TapSkipsBlackWrapsLastAndStoppedDamageStays()
    {
        EngineHost.Step();
        switcher.SwitchAnimation(); // nothing played yet: the first animation
        Assert.Equal("Walk", animator.currentAnimationName);
        animator.PlayAnimation("Windy");
        // While the sprite is black the tap leaves the animation unchanged.
        sprite.color = Color.black;
        switcher.SwitchAnimation();
        Assert.Equal("Windy", animator.currentAnimationName);
        sprite.color = Color.white;
        // Windy is the last animation, so the next tap wraps to the first, Walk.
        switcher.SwitchAnimation();
        Assert.Equal("Walk", animator.currentAnimationName);
        switcher.SwitchAnimation();
        // Stopping damage turns the collider back on at once, but Damage stays current instead of
        // returning to Walk.
        switcher.StopPlayDamageAnimation();
        Assert.True(animator.collider.enabled);
        EngineHost.Run(1.5f);
        Assert.Equal("Damage", animator.currentAnimationName);
    }
}
