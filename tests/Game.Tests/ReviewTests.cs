/*
 * Tests for the review prompt and its remote on/off setting. The constructor seeds ad save data,
 * creates WebSetting and Reviews, and records every onClose event into closed before one engine
 * step. Show calls Reviews.Show and then steps the engine so the close event lands before the
 * asserts. The last test runs WebSettingRequest against a LocalServer instead of going through
 * Reviews.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ReviewTests : EngineTest
{
    /// <summary>
    /// Holds one entry per Show call, in call order, so the asserts can index a specific call's
    /// outcome.
    /// </summary>
    readonly List<Reviews.ReviewEventArgs> closed = new List<Reviews.ReviewEventArgs>();
    readonly Reviews reviews;

    public ReviewTests()
    {
        AdsTests.AdsSaveData(1, 0);
        Make<WebSetting>();
        reviews = Make<Reviews>();
        reviews.onClose += (s, e) => closed.Add(e);
        EngineHost.Step();
    }

    /// <summary>
    /// The step after Show lets frame-driven work raise onClose before the caller inspects closed.
    /// </summary>
    void Show(string key, bool reward = false) { reviews.Show(key, reward); EngineHost.Step(); }

    [Fact]
    public void ReviewWindowOpensOnTheEleventhCountedCallAndReportsTheAnswer()
    {
        Show("common"); // before the remote setting answers: not counted
        ReviewRequestWindow.response = ReviewRequestWindow.UserResponse.Decline;
        // With the uncounted call above, this makes twelve calls in all: one uncounted, then
        // eleven counted.
        for (int i = 0; i < 11; i++) Show("common");
        // Range(0,12).Select(i == 11) is eleven false and then one true, so only the twelfth
        // event, at index 11, may report show.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i == 11), closed.Select(a => a.show));
        Assert.Equal("common", closed[11].key);
        Assert.Equal(ReviewRequestWindow.UserResponse.Decline, closed[11].response);
    }

    [Fact]
    public void LevelupShowsEachCallWithItsRewardFlagUntilNeverShow()
    {
        EngineHost.Step();
        // The reward flag passed here must come back as giveReward on the same event.
        Show("levelup", true);
        reviews.neverShow = true;
        // With neverShow set, this second levelup call has to close with show false.
        Show("levelup");
        Assert.Equal(new[] { true, false }, closed.Select(a => a.show));
        Assert.True(closed[0].giveReward);
    }

    [Fact]
    public void SettingRequestReadsOneOtherAndErrorFromTheServer()
    {
        // The server answers "1" for a query starting ?name=on, "0" for ?name=off, and null
        // otherwise; the null case must surface as Result.Error.
        using var server = new LocalServer("http://adcontroller.example/", url => url.Query.StartsWith("?name=on") ? "1" : url.Query.StartsWith("?name=off") ? "0" : null);
        var results = new Dictionary<string, WebSettingRequest.Result>();
        foreach (var name in new[] { "on", "off", "gone" })
            WebSettingRequest.Create(name, "review", "1", r => results[name] = r);
        LocalServer.StepUntil(() => results.Count == 3);
        EngineHost.Step();
        Assert.Equal(new[] { WebSettingRequest.Result.True, WebSettingRequest.Result.False, WebSettingRequest.Result.Error },
            new[] { results["on"], results["off"], results["gone"] });
        // Once all three callbacks have fired and a frame has passed, no request object with this
        // name may remain in the scene.
        Assert.Null(GameObject.Find("Ad Controller Request"));
    }
}
