/*
 * Round-trips model state through the save.json file in saveFolder. The first test sets a value on
 * each model, checks that a locked Models.locker keeps Save from writing, then saves unlocked,
 * restarts and reloads. The second test writes a save file by hand and checks that the
 * version-change reset clears the review counters during the load.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Models.Load / Save through the DataStorage file.</summary>
public class SaveTests : EngineTest
{
    /// <summary>
    /// Shorthand so each assert can reach the loaded model of type T.
    /// </summary>
    static T M<T>() where T : Component { return Models.Get<T>(); }

    [Fact]
    public void EveryModelRoundTripsUnlessLocked()
    {
        var time = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        var all = new[] { typeof(HeroModel), typeof(CountModel), typeof(InventoryModel), typeof(LockedModel),
                          typeof(TutorialModel), typeof(FieldWaveModel), typeof(CacheModel), typeof(UnityAdsDialogControl) };
        SaveData(all); // Models.Load
        M<HeroModel>().totalExp = 1234;
        M<CountModel>().Select("a").Set(3);
        // "temp" has no count set, and the reload below expects it to read 0.
        M<CountModel>().Select("temp").isTemporary = true;
        M<InventoryModel>().Select("b").Acquire(2);
        M<LockedModel>().Unlock("c");
        M<TutorialModel>().MarkAsDone(20);
        M<FieldWaveModel>().logoutFieldTime = M<UnityAdsDialogControl>().StartTimePoint = time;
        M<CacheModel>().AddCache("e", new FieldEnemyCache { metadataId = "d", position = new Vector3(1.5f, -2f, 0f) });
        Models.locker.Lock(this);
        // While this test holds the locker, Save must leave no save.json behind.
        Models.Save(); // locked: skipped
        Assert.False(File.Exists(Path.Combine(saveFolder, "save.json")));
        Models.locker.Unlock(this);
        Models.Save();

        // Restart discards the in-memory models, so every value asserted below has to come from
        // the file written by the second Save.
        Restart();
        SaveData(all);
        Assert.Equal(1234, M<HeroModel>().totalExp);
        // Expected tuple order is count "a", temporary "temp", inventory "b": 3, 0 and 2.
        Assert.Equal((3, 0, 2), (M<CountModel>().Select("a").count, M<CountModel>().Select("temp").count, M<InventoryModel>().Select("b").count));
        Assert.False(M<LockedModel>().IsLocked("c"));
        Assert.True(M<TutorialModel>().IsDone(20));
        Assert.Equal((time, time), (M<FieldWaveModel>().logoutFieldTime, M<UnityAdsDialogControl>().StartTimePoint));
        var cache = M<CacheModel>().ReadCaches<FieldEnemyCache>("e").Single();
        // localScale is never set above, so the cache entry is expected to read back as
        // Vector3.one.
        Assert.Equal(("d", new Vector3(1.5f, -2f, 0f), Vector3.one), (cache.metadataId, cache.position, cache.localScale));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ReviewCountersAreResetAfterAVersionChange(bool versionChanged)
    {
        // The version is "0.9" in one case and the running bundleVersion in the other; both review
        // counters and a plain counter "a" start at 1.
        File.WriteAllText(Path.Combine(saveFolder, "save.json"), "{\"version\":\"" + (versionChanged ? "0.9" : App.status.bundleVersion)
            + "\",\"data\":{\"count\":{\"items\":[{\"name\":\"Review/never_show\",\"count\":1},{\"name\":\"Review/give_reward\",\"count\":1},{\"name\":\"a\",\"count\":1}]}}}");
        SaveData(typeof(VersionUpReviewRequestSettingReset), typeof(CountModel)); // its Awake hooks Models.willLoad before the load
        var count = M<CountModel>();
        // A version change zeroes both review counters, while the same version keeps them at 1.
        Assert.Equal(versionChanged ? (0, 0) : (1, 1), (count.Select(Reviews.NEVER_SHOW_KEY).count, count.Select(Reviews.JUMP_REVIEW_REWARD).count));
        // Counters other than the review ones survive either way.
        Assert.Equal(1, count.Select("a").count);
    }
}
