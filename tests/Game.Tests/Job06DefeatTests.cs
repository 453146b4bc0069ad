using System.Linq;
using UnityEngine;
using Xunit;

public class Job06DefeatTests : EngineTest
{
    readonly int adCounter = AdvertisementControl.AdCounter;

    /// <summary>The exp animation counts an ad view and starts the board story (statics).</summary>
    public override void Dispose()
    {
        AdvertisementControl.AdCounter = adCounter;
        new BoardStory.BoardStoryControl().startFlag = false;
        base.Dispose();
    }

    /// <summary>The field with one idle student, the TopBar's exp counter and the wind and hit effects.</summary>
    static Enemy IdleEnemy(out EnemyManager manager)
    {
        foreach (var path in new[] { "Effects/Wind 1", "Effects/Wind 3", "Effects/Hit Effect 2" })
        {
            var effect = new GameObject(path.Substring(8));
            effect.AddComponent<WindsControl>();
            EngineHost.RegisterAsset(path, effect);
        }
        var exp = Make<ExpControlCenter>();
        exp.gameObject.tag = "TopBar";
        exp.expBar = Make<UIProgressBar>();
        exp.expValueLabel = Make<UILabel>();
        exp.levelControl = Make<LevelControlCenter>();
        Make<UISprite>("Front").gameObject.tag = "Front";
        Make<UISprite>("Back").gameObject.tag = "Back";
        manager = Job05EnemyFieldTests.Field();
        var ads = new GameObject("Ads");
        ads.SetActive(false);
        ads.AddComponent<AdvertisementControl>();
        var enemy = manager.AddEnemy(Job05EnemyFieldTests.Meta("Enemy Student"));
        EngineHost.Run(4);
        return enemy;
    }

    [Fact]
    public void DamageGrantsExpSpeaksGoesAwayAndIsErased()
    {
        var enemy = IdleEnemy(out var manager);
        Assert.Equal("Idle", enemy.state);
        enemy.Damage(null);
        Assert.Equal("Damage", enemy.state);
        Assert.Empty(manager.enemies);
        Assert.Empty(Linker.Get<Enemies>().ReadEnemyCaches());
        Assert.Equal(1, Models.Get<HeroModel>().totalExp);
        Assert.Equal("1/15", Linker.Get<ExpControlCenter>().expValueLabel.text);
        var wind = Object.FindObjectOfType<WindsControl>();
        Assert.Equal("Wind 1(Clone)", wind.name);
        EngineHost.Run(0.5f);
        Assert.Equal("student_scream_01", enemy.speaker.GetComponent<AudioSource>().clip.name);
        Assert.NotNull(GameObject.Find("Hit Effect 2(Clone)"));
        EngineHost.Run(1);
        Assert.False(wind);
        Assert.Equal("Erase", enemy.state);
        EngineHost.Run(2);
        Assert.False(enemy);
    }

    [Fact]
    public void CancelAimReturnsToIdleUnlessDamaged()
    {
        var enemy = IdleEnemy(out _);
        enemy.Aim(null);
        Assert.Equal("Aimed", enemy.state);
        enemy.sprite.collider.enabled = false;
        enemy.CancelAim(null);
        Assert.Equal("Idle", enemy.state);
        Assert.True(enemy.sprite.collider.enabled);
        enemy.Damage(null);
        enemy.CancelAim(null);
        Assert.Equal("Damage", enemy.state);
    }

    [Fact]
    public void LaterStageBlowsItsOwnWindAndAVoicelessEnemyStaysSilent()
    {
        var enemy = IdleEnemy(out _);
        PlayerPrefs.SetInt("StageNumber", 5);
        enemy.metadata.damageVoices = new VoiceMetadata[0];
        enemy.Damage(null);
        Assert.Equal("Wind 3(Clone)", Object.FindObjectOfType<WindsControl>().name);
        EngineHost.Run(1.5f);
        Assert.Null(enemy.speaker.GetComponent<AudioSource>().clip);
        Assert.Equal("Erase", enemy.state);
    }
}
