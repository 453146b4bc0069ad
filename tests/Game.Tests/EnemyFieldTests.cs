/*
 * Tests how home-field enemies spawn, move, persist and are refilled. Field loads the save models
 * and metadata and builds the home field, with a movable area of 400x200 at the origin and a spawn
 * area at x -600. It builds the "Enemy Default" prefab through BootScene.EnemyPrefab and returns
 * an initialized EnemyManager; DefeatTests reuses Field and Meta. The tests check timed spawning
 * up to ten, one enemy's sequence of states and clips, restoring a saved enemy on a new run, adds
 * for time away, and BoostEnemy refilling the wave.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyFieldTests : EngineTest
{
    // Models, the home field (area 400x200 at the origin, spawn area at x -600), the example's enemy prefab.
    internal static EnemyManager Field()
    {
        // The save components come first, so Metadatas.Load and the managers find loaded models.
        SaveData(typeof(CountModel), typeof(CacheModel), typeof(HeroModel), typeof(TutorialModel), typeof(FieldWaveModel), typeof(LockedModel));
        Metadatas.Load(true);
        Make<Enemies>(); Make<Inventory>();
        var field = Make<HomeField>();
        field.movableArea = Make<Area>("Movable");
        field.movableArea.GetComponent<BoxCollider>().size = new Vector3(400, 200, 1);
        field.enemySpawnAreas = new[] { Make<Area>("Spawn") };
        field.enemySpawnAreas[0].transform.position = new Vector3(-600, 0, 0);
        Make<HomeFieldManager>().field = field;

        // Built inactive and registered before activation, so the enemy parts set by BootScene are
        // in place when its components wake.
        var root = Off("Enemy Default");
        BootScene.EnemyPrefab(root.AddComponent<Enemy>());
        EngineHost.RegisterAsset("Character Prefabs/Enemy Prefabs/Enemy Default", root);
        root.SetActive(true);
        var manager = Make<EnemyManager>();
        manager.Initialize();
        return manager;
    }

    internal static EnemyMetadata Meta(string id) { return Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == id); }

    [Fact]
    public void SpawnsEachIntervalUpToTenStageCharacterFirst()
    {
        PlayerPrefs.SetInt("StageNumber", 8); // at level 1 no metadata passes stage 8's filter: Potechi stands in
        var manager = Field();
        manager.StartAddEnemyByTime();
        // After 15.1 s exactly one enemy has spawned, the stage character.
        EngineHost.Run(15.1f);
        Assert.Equal("Enemy Orchestra", Assert.Single(manager.enemies).metadata.id);
        // With a 1 s interval, 11 more seconds reach the cap of 10 cached enemies, still with only
        // one Orchestra.
        manager.intervalSpawnEnemy = 1;
        EngineHost.Run(11);
        Assert.Equal(10, Linker.Get<Enemies>().ReadEnemyCaches().Count());
        Assert.Single(manager.enemies, e => e.metadata.id == "Enemy Orchestra");
    }

    [Fact]
    public void WalksInThenIdlesWalksAndAppeals()
    {
        var enemy = Field().AddEnemy(Meta("Enemy Student"));
        var seen = new List<string>(); var at = new List<Vector3>(); // each state with its clip, and where it began
        // Runs 780 frames and records a state, its clip and the position only when the state
        // differs from the last entry; on the empty list LastOrDefault gives null, so the first
        // state is recorded.
        for (var i = 0; i < 26 * 30; i++, EngineHost.Step())
            if (seen.LastOrDefault()?.StartsWith(enemy.state + " ") != true)
            { seen.Add(enemy.state + " " + enemy.animator.currentAnimationName); at.Add(enemy.transform.position); }
        // After entering, at least three rounds of idling and walking come before the appeal.
        Assert.Matches("^Enter Walk,(Idle Stand,Walk Walk,){3,}(Idle Stand,)?Appeal Stand,Idle Stand$", string.Join(",", seen));
        // The position at the start of the next state is the walk's end; it must lie within ±200
        // in x and ±100 in y, the half-sizes of the 400x200 area.
        for (var i = 1; i < seen.Count; i++) // each walk takes her to another point of her area
            if (seen[i - 1] == "Walk Walk") Assert.True(at[i] != at[i - 1] && Mathf.Abs(at[i].x) <= 200 && Mathf.Abs(at[i].y) <= 100);
    }

    [Fact]
    public void LoadEnemyRestoresTheSaveAndResumeAddsForTimeAwayOutsideTutorial()
    {
        var manager = Field();
        manager.AddEnemy(Meta("Enemy Track"));
        EngineHost.Run(4);
        var saved = manager.enemies[0].transform.position;
        // A logout 100 s ago is saved, so the next run counts time away.
        Models.Get<FieldWaveModel>().logoutFieldTime = System.DateTime.UtcNow.AddSeconds(-100);
        Models.Save();
        // Restart keeps the save folder, so the new Field loads what was just saved.
        Restart();
        manager = Field();
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // a comma for decimals
        // Loading is done under a culture with a decimal comma, and the culture is restored even
        // if it throws.
        try { manager.LoadEnemy(); }
        finally { System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture; }
        var enemy = Assert.Single(manager.enemies);
        Assert.Equal(("Enemy Track", "Walk"), (enemy.metadata.id, enemy.state));
        Assert.True((saved - enemy.transform.position).magnitude < 0.1f);
        // Resuming while the tutorial is still running adds no enemy for the time away.
        EngineHost.SendApplicationPause(false);
        Assert.Single(manager.enemies);
        // Past the tutorial, two resumes bring the field to 7 enemies.
        Models.Get<TutorialModel>().current = 10000;
        EngineHost.SendApplicationPause(false);
        EngineHost.SendApplicationPause(false);
        Assert.Equal(7, manager.enemies.Count);
    }

    [Fact]
    public void BoostEnemyRefillsTheWave()
    {
        var manager = Field();
        manager.BoostEnemy();
        Assert.Equal("Enemy Student", manager.enemies[0].metadata.id);
        // The first boost puts a Student first and fills ten enemies of order below 3.
        Assert.Equal(10, manager.enemies.Count(e => e.metadata.order < 3));

        // After the tutorial and at level 2, a boost replaces the earlier enemies.
        Models.Get<TutorialModel>().current = 10000;
        Models.Get<HeroModel>().level = 2;
        var old = manager.enemies[0];
        manager.BoostEnemy();
        EngineHost.Step();
        // The old enemy is destroyed one frame after the boost.
        Assert.False(old);
        Assert.Equal(10, Linker.Get<Enemies>().ReadEnemyCaches().Count());
        var last = manager.enemies[9].metadata;
        // The tenth enemy has rarity 2 or more and GrilType 1.
        Assert.True(last.rarity >= 2 && last.GrilType == 1);
    }
}
