/*
 * Checks that a tracked view and event reach the recorded analytics hits in order, between a
 * session start and a session end sent on quit, each prefixed with the app identity.
 */
using UnityEngine;
using Xunit;

public class AnalyticsTests : EngineTest
{
    [Fact]
    public void SessionViewsAndEventsReachTheAnalytics()
    {
        GoogleAnalyticsForApps.hits.Clear();
        var tracker = Make<PlayerTracker>();
        tracker.TrackView("Home");
        tracker.TrackEvent("ads", "show");
        EngineHost.SendApplicationQuit();
        const string app = "YOUR_GOOGLE_ANALYTICS_ID com.example.school 1.0.0: ";
        Assert.Equal(new[] { app + "session start", app + "appview Home", app + "event ads/show//1", app + "session end" }, GoogleAnalyticsForApps.hits);
    }
}
