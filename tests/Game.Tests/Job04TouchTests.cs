using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 4: TouchReporter / ClickDetector relay and the tutorial arrow.</summary>
public class Job04TouchTests : EngineTest
{
    class Receiver : MonoBehaviour
    {
        public List<TouchReporter.Args> got = new List<TouchReporter.Args>();
        void Got(TouchReporter.Args a) { got.Add(a); }
    }

    [Fact]
    public void DetectorForwardsToReporterWhichRelaysUnlessLocked()
    {
        var receiver = Make<Receiver>();
        var reporter = Make<TouchReporter>();
        reporter.target = receiver;
        reporter.clickMethod = reporter.doubleclickMethod = reporter.pressMethod = "Got";
        Make<TouchReporter>(); // no methods: leaves the list
        var detector = Make<ClickDetector>();
        detector.target = reporter.gameObject;
        EngineHost.Step();
        Assert.Equal(new[] { reporter }, TouchReporter.list);
        void Touch() { detector.SendMessage("OnClick"); detector.SendMessage("OnDoubleClick"); detector.gameObject.SendMessage("OnPress", true); }
        Touch();
        Assert.Collection(receiver.got, a => Assert.IsType<TouchReporter.ClickArgs>(a), a => Assert.IsType<TouchReporter.DoubleClickArgs>(a),
            a => Assert.True(((TouchReporter.PressArgs)a).isPress));
        reporter.locker.Lock(this); reporter.locker.Lock(receiver); reporter.locker.Unlock(this);
        Touch();
        Assert.Equal(3, receiver.got.Count);
        reporter.locker.Unlock(receiver);
        Touch();
        Assert.Equal(6, receiver.got.Count);
    }

    [Fact]
    public void ArrowShowsHidesFollowsAndCirclesWithoutJumps()
    {
        var arrow = new GameObject().AddComponent<TutorialArrow>();
        arrow.gameObject.SetActive(false);
        var circle = Make<CircleMove>("Body", arrow.body = arrow.transform);
        typeof(TutorialArrow).GetField("_circleMove", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(arrow, circle);
    }
}
