/*
 * Tests TouchReporter relaying from ClickDetector and the TutorialArrow movement. Touches go from
 * the detector to the reporter and then to a Receiver as argument objects, unless the reporter's
 * locker is held. The arrow test checks the chase speed, a clockwise circle of radius 0.5, and a
 * smooth path across a long run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Touch relay and the tutorial arrow.</summary>
public class TouchTests : EngineTest
{
    /// <summary>
    /// Records each argument passed to Got so the test can check type and order.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public List<object> got = new List<object>();
        void Got(object a) { got.Add(a); }
    }

    [Fact]
    public void TouchesRelayUnlessLocked()
    {
        var got = Make<Receiver>().got; var reporter = Make<TouchReporter>();
        reporter.target = Linker.Get<Receiver>();
        reporter.clickMethod = reporter.doubleclickMethod = reporter.pressMethod = "Got";
        var detector = Make<ClickDetector>();
        detector.target = reporter.gameObject;
        // Each Touch sends one click, one double click and one press-down.
        void Touch() { detector.SendMessage("OnClick"); detector.SendMessage("OnDoubleClick"); detector.gameObject.SendMessage("OnPress", true); }
        Touch();
        Assert.True(got[0] is TouchReporter.ClickArgs && got[1] is TouchReporter.DoubleClickArgs && ((TouchReporter.PressArgs)got[2]).isPress);
        // Unlocking only this test still leaves the lock held by got, so the next Touch relays
        // nothing.
        reporter.locker.Lock(this); reporter.locker.Lock(got); reporter.locker.Unlock(this);
        Touch();
        reporter.locker.Unlock(got);
        Touch();
        // Three touches from the first round, none while locked and three after unlocking give 6.
        Assert.Equal(6, got.Count);
    }

    [Fact]
    public void ArrowFollowsAndCirclesWithoutJumps()
    {
        var go = Off("Arrow");
        var arrow = go.AddComponent<TutorialArrow>();
        var circle = Make<CircleMove>("Body", go.transform);
        arrow.body = circle.transform;
        Set(arrow, "_circleMove", circle);
        go.SetActive(true);
        arrow.chaser.Chase(new Vector3(25, 0, 0));
        EngineHost.Step();
        // The target is 25 away, and one frame moves the arrow 10.
        Assert.Equal(10, go.transform.position.x); // speed 10 a frame
        arrow.Show(); arrow.CircleMove(true);
        EngineHost.Run(1);
        var p = circle.transform.position - circle.center;
        // x squared plus y squared of 0.25 puts the body on a circle of radius 0.5, below the
        // centre.
        Assert.True(p.y < 0 && Mathf.Abs(p.x * p.x + p.y * p.y - 0.25f) < 1e-4); // clockwise on the circle
        EngineHost.frameTime = 0.1f;
        EngineHost.Run(358.9f);
        var before = circle.transform.position;
        EngineHost.Run(0.2f);
        // Over 0.2 seconds of 0.1-second frames the body moves less than 0.15, so there is no jump
        // at this point.
        Assert.True((circle.transform.position - before).magnitude < 0.15f);
    }
}
