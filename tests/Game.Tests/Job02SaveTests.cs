using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 2: Models.Load / Save through the DataStorage file.</summary>
public class Job02SaveTests : EngineTest
{
    public Job02SaveTests() { Job01BootTests.ClearModelEvents(); }

    static GameObject BuildModels()
    {
        var go = new GameObject("Models");
        go.AddComponent<DataStorage>().fileName = "save";
        foreach (var type in new[] { typeof(Models), typeof(HeroModel), typeof(CountModel), typeof(InventoryModel), typeof(LockedModel),
                                     typeof(TutorialModel), typeof(FieldWaveModel), typeof(CacheModel), typeof(UnityAdsDialogControl) })
            go.AddComponent(type);
        Models.Load();
        return go;
    }

    [Fact]
    public void EveryModelRoundTripsUnlessLocked()
    {
        var time = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        BuildModels();
        Models.Get<HeroModel>().totalExp = 1234;
        Models.Get<CountModel>().Select("a").Set(3);
        Models.Get<CountModel>().Select("temp").isTemporary = true;
        Models.Get<InventoryModel>().Select("b").Acuire(2);
        Models.Get<LockedModel>().Unlock("c");
        Models.Get<TutorialModel>().MarkAsDone(20);
        Models.Get<FieldWaveModel>().logoutFieldTime = time;
        Models.Get<CacheModel>().AddCache("e", new FieldEnemyCache { metadataId = "d", position = new Vector3(1.5f, -2f, 0f) });
        Models.Get<UnityAdsDialogControl>().StartTimePoint = time;
        Models.locker.Lock(this);
        Models.Save(); // locked: skipped
        Assert.False(File.Exists(Path.Combine(saveFolder, "save.json")));
        Models.locker.Unlock(this);
        Models.Save();

        EngineHost.Reset();
        Application.persistentDataPath = saveFolder;
        BuildModels();
        Assert.Equal(1234, Models.Get<HeroModel>().totalExp);
        Assert.Equal((3, 0), (Models.Get<CountModel>().Select("a").count, Models.Get<CountModel>().Select("temp").count));
        Assert.Equal(2, Models.Get<InventoryModel>().Select("b").count);
        Assert.False(Models.Get<LockedModel>().IsLocked("c"));
        Assert.True(Models.Get<TutorialModel>().IsDone(20));
        Assert.Equal((time, time), (Models.Get<FieldWaveModel>().logoutFieldTime, Models.Get<UnityAdsDialogControl>().StartTimePoint));
        var cache = Models.Get<CacheModel>().ReadCaches<FieldEnemyCache>("e").Single();
        Assert.Equal(("d", new Vector3(1.5f, -2f, 0f), Vector3.one), (cache.metadataId, cache.position, cache.localScale));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ReviewCountersAreResetAfterAVersionChange(bool versionChanged)
    {
        File.WriteAllText(Path.Combine(saveFolder, "save.json"), "{\"version\":\"" + (versionChanged ? "0.9" : App.status.bundleVersion)
            + "\",\"data\":{\"count\":{\"items\":[{\"name\":\"Review/never_show\",\"count\":1},{\"name\":\"Review/give_reward\",\"count\":1},{\"name\":\"a\",\"count\":1}]}}}");
        var go = new GameObject("Models");
        go.AddComponent<VersionUpReviewRequestSettingReset>(); // Awake hooks Models.willLoad
        go.AddComponent<DataStorage>().fileName = "save";
        go.AddComponent<Models>();
        var count = go.AddComponent<CountModel>();
        Models.Load();
        Assert.Equal(versionChanged ? 0 : 1, count.Select(Reviews.NEVER_SHOW_KEY).count);
        Assert.Equal(versionChanged ? 0 : 1, count.Select(Reviews.JUMP_REVIEW_REWARD).count);
        Assert.Equal(1, count.Select("a").count);
    }
}
