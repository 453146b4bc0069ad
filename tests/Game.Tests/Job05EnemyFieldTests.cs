using System;
using System.Collections.Generic;
using System.Linq;
using SpriteAnimations;
using UnityEngine;
using Xunit;

public class Job05EnemyFieldTests : EngineTest
{
    /// <summary>Models, the home field (movable area at the origin, spawn area at x -600) and the enemy prefab.</summary>
    internal static EnemyManager Field()
    {
        var models = new GameObject("Models");
        models.AddComponent<DataStorage>().fileName = "save";
        foreach (var t in new[] { typeof(Models), typeof(CountModel), typeof(CacheModel), typeof(HeroModel), typeof(TutorialModel), typeof(FieldWaveModel), typeof(LockedModel) })
            models.AddComponent(t);
        Models.Load();
        Metadatas.Load(true);
        Make<Enemies>(); Make<Inventory>();
        var area = Make<Area>("Movable");
        area.GetComponent<BoxCollider>().size = new Vector3(400, 200, 1);
        var spawn = Make<Area>("Spawn");
        spawn.transform.position = new Vector3(-600, 0, 0);
        var field = Make<HomeField>();
        field.movableArea = area;
        field.enemySpawnAreas = new[] { spawn };
        Make<HomeFieldManager>().field = field;

        var root = new GameObject("Enemy Default");
        root.SetActive(false);
        var enemy = root.AddComponent<Enemy>();
        enemy.chaser = root.AddComponent<Chaser>();
        enemy.shooter = root.AddComponent<Shooter>();
        enemy.animator = root.AddComponent<CharacterAnimator>();
        enemy.animator.spriteAnimator = root.AddComponent<SpriteAnimator>();
        enemy.sprite = enemy.animator.spriteAnimator.Sprite = Make<UISprite>("Sprite", root.transform);
        enemy.sprite.gameObject.AddComponent<BoxCollider>();
        enemy.sprite.gameObject.AddComponent<PositionToDepth>();
        enemy.flip = enemy.sprite.gameObject.AddComponent<CharacterFlip>();
        enemy.sprite.gameObject.AddComponent<ExpValueInput>().enemy = enemy.animator;
        enemy.speaker = root.AddComponent<CharacterSpeaker>();
        enemy.speaker.textBalloon = Make<UIWidget>("Balloon", root.transform);
        enemy.stateManager = Make<StateManager>("States", root.transform);
        enemy.messageTimer = root.AddComponent<CharacterMessageTimer>();
        enemy.messageTimer.stateManager = enemy.stateManager;
        foreach (var (name, type) in new[] { ("Enter", typeof(EnemyEnterState)), ("Idle", null), ("Walk", null), ("Appeal", typeof(EnemyAppealState)),
            ("Aimed", typeof(EnemyAimedState)), ("Damage", typeof(EnemyDamageState)), ("Go Away", typeof(EnemyGoAwayState)), ("Erase", typeof(EnemyEraseState)) })
        {
            var state = new GameObject(name);
            state.SetActive(false);
            state.transform.parent = enemy.stateManager.transform;
            if (type != null) state.AddComponent(type);
        }
        EngineHost.RegisterAsset("Character Prefabs/Enemy Prefabs/Enemy Default", root);
        root.SetActive(true);

        var manager = Make<EnemyManager>();
        manager.Initialize();
        return manager;
    }

    internal static EnemyMetadata Meta(string id) { return Metadatas.GetMetadatas<EnemyMetadata>().First(m => m.id == id); }

    static int CacheCount() { return Linker.Get<Enemies>().ReadEnemyCaches().Count(); }

    [Fact]
    public void SpawnsOneEnemyEachIntervalUpToTenStageCharacterFirst()
    {
        PlayerPrefs.SetInt("StageNumber", 2);
        var manager = Field();
        manager.StartAddEnemyByTime();
        EngineHost.Run(14.9f);
        Assert.Empty(manager.enemies);
        EngineHost.Run(0.2f);
        Assert.Equal("Enemy Track", Assert.Single(manager.enemies).metadata.id);
        Assert.Equal("Enter", manager.enemies[0].state);
        manager.intervalSpawnEnemy = 1;
        EngineHost.Run(11);
        Assert.Equal(10, manager.enemies.Count);
        Assert.Equal(10, CacheCount());
        Assert.Single(manager.enemies, e => e.metadata.id == "Enemy Track");
    }

    [Fact]
    public void EnemyWalksIntoTheAreaThenIdlesWalksAndAppeals()
    {
        var manager = Field();
        var entering = 0;
        manager.onEnemyEntering += (s, a) => entering++;
        var enemy = manager.AddEnemy(Meta("Enemy Student"));
        var seen = new List<string>();
        for (var i = 0; i < 26 * 30; i++)
        {
            EngineHost.Step();
            if (seen.LastOrDefault() == enemy.state) continue;
            seen.Add(enemy.state);
            var p = enemy.transform.position;
            Assert.True(seen.Count < 2 || Mathf.Abs(p.x) <= 200 && Mathf.Abs(p.y) <= 100);
        }
        Assert.Equal(new[] { "Enter", "Idle", "Walk", "Idle", "Walk", "Idle", "Walk", "Appeal", "Idle" }, seen);
        Assert.Equal(1, entering);
    }

    [Fact]
    public void ResumeAddsEnemiesForTimeAwayOnlyOutsideTutorial()
    {
        var manager = Field();
        var wave = Models.Get<FieldWaveModel>();
        wave.logoutFieldTime = DateTime.UtcNow.AddSeconds(-100);
        EngineHost.SendApplicationPause(false);
        Assert.Empty(manager.enemies);
        Models.Get<TutorialModel>().current = 10000;
        EngineHost.SendApplicationPause(false);
        Assert.Equal(6, manager.enemies.Count);
        Assert.All(manager.enemies, e => Assert.Equal("Walk", e.state));
        EngineHost.SendApplicationPause(false);
        Assert.Equal(6, manager.enemies.Count);
        wave.logoutFieldTime = DateTime.UtcNow.AddHours(-1);
        EngineHost.SendApplicationPause(false);
        Assert.Equal(10, manager.enemies.Count);
    }

    [Fact]
    public void LoadEnemyBringsBackSavedEnemiesAtTheirPlaces()
    {
        var manager = Field();
        manager.AddEnemy(Meta("Enemy Student"));
        manager.AddEnemy(Meta("Enemy Track"));
        EngineHost.Run(3);
        var saved = manager.enemies.Select(e => (e.metadata.id, e.transform.position)).ToArray();
        Models.Save();
        EngineHost.Reset();
        Application.persistentDataPath = saveFolder;
        manager = Field();
        manager.LoadEnemy();
        Assert.Equal(saved.Select(s => s.id), manager.enemies.Select(e => e.metadata.id));
        for (var i = 0; i < 2; i++)
        {
            Assert.True((saved[i].position - manager.enemies[i].transform.position).magnitude < 0.1f);
            Assert.Equal("Walk", manager.enemies[i].state);
        }
    }

    [Fact]
    public void BoostEnemyRefillsTheWaveTutorialWithStudentFirst()
    {
        var manager = Field();
        manager.BoostEnemy();
        Assert.Equal(10, manager.enemies.Count);
        Assert.Equal("Enemy Student", manager.enemies[0].metadata.id);
        Assert.All(manager.enemies, e => Assert.True(e.metadata.order < 3));

        Models.Get<TutorialModel>().current = 10000;
        Models.Get<HeroModel>().level = 2;
        var old = manager.enemies.ToArray();
        manager.BoostEnemy();
        EngineHost.Step();
        Assert.All(old, e => Assert.False(e));
        Assert.Equal(10, manager.enemies.Count);
        Assert.Equal(10, CacheCount());
        var last = manager.enemies[9].metadata;
        Assert.True(last.rarity <= 2 && last.GrilType == 1);
        Assert.All(manager.enemies, e => Assert.Equal("Enter", e.state));
    }
}
