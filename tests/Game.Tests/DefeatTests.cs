/*
 * Tests what happens when a field enemy is damaged, aimed at or released from aim. IdleEnemy
 * registers the wind and hit effect prefabs, builds the TopBar exp counter, the Front and Back
 * sprites and an inactive ads object. It then adds one "Enemy Student" through
 * EnemyFieldTests.Field and runs 4 s, so the enemy has finished entering. The tests call Damage,
 * Aim and CancelAim with null. They check the enemy cache, the hero model's exp and kill counts,
 * the discovery dialog, the effects, the voice clip, and the state moving from Damage to Erase
 * until the object is destroyed.
 */
using UnityEngine;
using Xunit;

public class DefeatTests : EngineTest
{
    // One idle student on the field, the TopBar's exp counter, the effects.
    static Enemy IdleEnemy()
    {
        // Substring(8) drops "Effects/", so "Effects/Wind 1" becomes an object named "Wind 1",
        // whose copies the tests find as "Wind 1(Clone)".
        foreach (var path in new[] { "Effects/Wind 1", "Effects/Wind 3", "Effects/Hit Effect 2" })
            EngineHost.RegisterAsset(path, Make<WindsControl>(path.Substring(8)).gameObject);
        var exp = Make<ExpControlCenter>();
        // Tagged "TopBar" as in the scene, with the bar, label and level control it updates.
        exp.gameObject.tag = "TopBar";
        exp.expBar = Make<UIProgressBar>();
        exp.expValueLabel = Make<UILabel>();
        exp.levelControl = Make<LevelControlCenter>();
        foreach (var tag in new[] { "Front", "Back" }) Make<UISprite>(tag).gameObject.tag = tag;
        // Created inactive, so the AdvertisementControl is present but never wakes.
        Off("Ads").AddComponent<AdvertisementControl>();
        var enemy = EnemyFieldTests.Field().AddEnemy(EnemyFieldTests.Meta("Enemy Student"));
        // Four seconds let the new enemy walk in and settle before the test acts on it.
        EngineHost.Run(4);
        return enemy;
    }

    [Fact]
    public void DamageGrantsExpSpeaksAndErases()
    {
        var enemy = IdleEnemy();
        enemy.Damage(null);
        Assert.Empty(Linker.Get<Enemies>().ReadEnemyCaches());
        Assert.Equal(1, Models.Get<HeroModel>().totalExp);
        var wind = GameObject.Find("Wind 1(Clone)");
        // Unity's bool conversion of an object is true until it is destroyed; the wind is still
        // alive here and gone a second and a half later.
        Assert.True(wind);
        EngineHost.Run(0.5f);
        // The scream starts only about half a second after the damage.
        Assert.Equal("student_scream_01", enemy.speaker.GetComponent<AudioSource>().clip.name);
        Assert.NotNull(GameObject.Find("Hit Effect 2(Clone)"));
        EngineHost.Run(1);
        Assert.False(wind);
        // At 1.5 s the enemy is in "Erase", and by 3.5 s the object itself is destroyed.
        Assert.Equal("Erase", enemy.state);
        EngineHost.Run(2);
        Assert.False(enemy);
    }

    [Fact]
    public void OnHomeADefeatCountsDiscoversOnceAndUnlocksTheFirstSideStory()
    {
        var enemy = IdleEnemy();
        var home = Make<HomeScreen>();
        home.autoFieldItemShooter = Make<AutoFieldItemShooter>();
        var homeTop = Make<HomeDialogControl>();
        homeTop.gameObject.tag = "HomeTop";
        EngineHost.RegisterAsset("Dialogs/Discover New Enemy Dialog", Make<DiscoverNewEnemyDialog>().gameObject);
        var dialogs = Dialogs();
        // The home screen is entered first, so the defeat is handled as one on the home screen.
        home.OnEnter(null);
        enemy.Damage(null);
        var enemies = Linker.Get<Enemies>();
        Assert.Equal(1, enemies.GetDefeatCount(enemy.metadata));
        // A single defeat makes the enemy no longer new and opens one discovery dialog.
        Assert.False(enemies.IsNew(enemy.metadata));
        Assert.Equal(1, dialogs.dialogCount);
        Assert.Equal("SideStoryStudent1", homeTop.SideStoryName);
        Assert.Equal(1, Models.Get<HeroModel>().totalKillEnemyCount);
    }

    [Fact]
    public void CancelAimUnlessDamagedAndStageWindWithoutVoice()
    {
        var enemy = IdleEnemy();
        enemy.Aim(null);
        Assert.Equal("Aimed", enemy.state);
        // The collider is switched off by hand to show that CancelAim turns it back on.
        enemy.sprite.collider.enabled = false;
        enemy.CancelAim(null);
        Assert.Equal("Idle", enemy.state);
        Assert.True(enemy.sprite.collider.enabled);
        // Stage 5 makes the damage use "Wind 3" instead of "Wind 1".
        PlayerPrefs.SetInt("StageNumber", 5);
        // With no damage voices, the speaker never gets a clip.
        enemy.metadata.damageVoices = new VoiceMetadata[0];
        enemy.Damage(null);
        // CancelAim after Damage leaves the state at "Damage" rather than returning it to "Idle".
        enemy.CancelAim(null);
        Assert.Equal("Damage", enemy.state);
        Assert.NotNull(GameObject.Find("Wind 3(Clone)"));
        EngineHost.Run(1.5f);
        Assert.Null(enemy.speaker.GetComponent<AudioSource>().clip);
    }
}
