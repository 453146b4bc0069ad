using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 4: TouchReporter / ClickDetector relay and the tutorial arrow.</summary>
public class Job04TouchTests : EngineTest
{
    class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void Clicked(TouchReporter.ClickArgs a) { got.Add("click " + a.sender.name); }
        void Doubled(TouchReporter.DoubleClickArgs a) { got.Add("double"); }
        void Pressed(TouchReporter.PressArgs a) { got.Add("press " + a.isPress); }
    }

    [Fact]
    public void DetectorForwardsToReporterWhichRelaysUnlessLocked()
    {
        var receiver = Make<Receiver>();
        var reporter = Make<TouchReporter>("Button");
        reporter.target = receiver;
        reporter.clickMethod = "Clicked"; reporter.doubleclickMethod = "Doubled"; reporter.pressMethod = "Pressed";
        var idle = Make<TouchReporter>("No Methods");
        var detector = Make<ClickDetector>("Hit Area");
        detector.target = reporter.gameObject;
        EngineHost.Step();
        Assert.Equal(new[] { reporter }, TouchReporter.list); // one without methods leaves the list
        Assert.False(idle.enabled);

        void Touch() { detector.SendMessage("OnClick"); detector.SendMessage("OnDoubleClick"); detector.gameObject.SendMessage("OnPress", true); }
        Touch();
        Assert.Equal(new[] { "click Button", "double", "press True" }, receiver.got);
        reporter.locker.Lock(this);
        reporter.locker.Lock(this);
        reporter.locker.Lock(receiver);
        reporter.locker.Unlock(this);
        Touch();
        Assert.Equal(3, receiver.got.Count);
        reporter.locker.Unlock(receiver);
        Touch();
        Assert.Equal(6, receiver.got.Count);
    }

    [Fact]
    public void ArrowShowsHidesFollowsAndCirclesWithoutJumps()
    {
        var go = new GameObject("Arrow");
        go.SetActive(false);
        var circle = Make<CircleMove>("Body", go.transform);
        var arrow = go.AddComponent<TutorialArrow>();
        arrow.body = circle.transform;
        typeof(TutorialArrow).GetField("_circleMove", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(arrow, circle);
        go.SetActive(true);
        Assert.False(circle.gameObject.activeSelf || circle.enabled);
        arrow.Show();
        Assert.True(circle.gameObject.activeSelf);

        arrow.chaser.Chase(new Vector3(25, 0, 0));
        EngineHost.Step();
        Assert.Equal(10, go.transform.position.x, 3);
        EngineHost.Run(0.1f);
        Assert.Equal(new Vector3(25, 0, 0), go.transform.position);

        circle.center = new Vector3(25, 0, 0);
        arrow.CircleMove(true);
        EngineHost.Run(1);
        var p = circle.transform.position - circle.center;
        Assert.Equal(0.5f, p.magnitude, 3);
        Assert.True(p.y < 0); // clockwise from the right
        EngineHost.frameTime = 0.1f;
        EngineHost.Run(358.9f);
        var before = circle.transform.position;
        EngineHost.Run(0.2f);
        Assert.True((circle.transform.position - before).magnitude < 0.15f);
        arrow.Hide();
        Assert.False(circle.gameObject.activeSelf);
    }
}
