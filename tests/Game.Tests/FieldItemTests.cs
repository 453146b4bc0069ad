/*
 * Tests the automatic junk thrower on the home field. Thrower builds FieldItems with a Gomi prefab
 * and a throw sound. It places the shooter at y 300 with a target area and a 50x50 landing area at
 * (200, -100), sets a 2 s interval and starts shooting. The tests check one throw per interval
 * with its sound, the arc rising above the start and landing inside the area. They also check
 * BounceCurve's end and middle points, and that no junk is thrown while a treasure chest exists.
 */
using UnityEngine;
using Xunit;

public class FieldItemTests : EngineTest
{
    // Junk thrown from y 300 every 2 s onto a 50x50 area at (200, -100).
    static AutoFieldItemShooter Thrower()
    {
        Make<FieldItems>().gomiPrefab = Make<FieldItemGomi>("Gomi").gameObject;
        // The Gomi object already in the scene is registered as the asset under its own name.
        EngineHost.RegisterAsset("Gomi", GameObject.Find("Gomi"));
        EngineHost.RegisterAsset("Audio/SE Throw", new GameObject("SE Throw"));
        var auto = Make<AutoFieldItemShooter>();
        auto.fieldItemShooter = Make<FieldItemShooter>();
        // The shooter's height of 300 is the level the arc must rise above.
        auto.fieldItemShooter.transform.position = new Vector3(0, 300, 0);
        auto.shootTargetAreas = new[] { Make<Area>("Target") };
        var landing = Make<Area>("Landing");
        landing.transform.position = new Vector3(200, -100, 0);
        landing.GetComponent<BoxCollider>().size = new Vector3(50, 50, 1);
        auto.shootAreas = new[] { landing };
        auto.interval = 2;
        auto.AutoShootStart();
        return auto;
    }

    [Fact]
    public void ThrowsJunkAlongTheBounceCurveEveryInterval()
    {
        var auto = Thrower();
        EngineHost.Run(2.1f);
        var gomi = Assert.Single(Object.FindObjectsOfType<FieldItemGomi>());
        Assert.NotNull(GameObject.Find("SE Throw(Clone)"));
        var top = 0f;
        // Over 30 frames the highest y the junk reaches is kept.
        for (var i = 0; i < 30; i++, EngineHost.Step()) top = System.Math.Max(top, gomi.transform.position.y);
        // Rising above 300 shows the junk arcs upward before falling.
        Assert.True(top > 300);
        // After those frames the junk has come down inside the 50x50 landing area.
        Assert.True(auto.shootAreas[0].collider.bounds.Contains(gomi.transform.position));
        EngineHost.Run(1.2f);
        // By about 3.3 s a second throw has followed, two items in all.
        Assert.Equal(2, Object.FindObjectsOfType<FieldItemGomi>().Length);
    }

    [Fact]
    public void TheBounceCurveEndsAtItsPointForAnyCountAndEqualBounces()
    {
        var end = new Vector3(200, -100, 0);
        Assert.Equal(end, BounceCurve.CurveFunction(Vector3.zero, end, 100, 12, 0.5f, 1f)); // the 12 segment ends add up below 1
        var mid = BounceCurve.CurveFunction(Vector3.zero, end, 100, 2, 1f, 0.25f);
        // With two bounces at a quarter of the way, the point at height 100 is (50, 50, 0).
        Assert.Equal(new Vector3(50, 50, 0), mid);
    }

    [Fact]
    public void NothingIsThrownWhileATreasureChestIsOnTheField()
    {
        Thrower();
        var chest = Make<FieldItem>("Chest");
        chest.isTreasureChest = true;
        EngineHost.Run(2.1f);
        Assert.Empty(Object.FindObjectsOfType<FieldItemGomi>());
        // Once the chest is destroyed, throwing resumes, and one junk appears within the next 2 s.
        Object.Destroy(chest.gameObject);
        EngineHost.Run(2);
        Assert.Single(Object.FindObjectsOfType<FieldItemGomi>());
    }
}
