/*
 * Tests the debug GUI that drives a sprite performance tester. The constructor builds the tester
 * with an area, registers a "Home" prefab carrying DevelopDebug, places one copy in the scene, and
 * registers the object to be spawned. Each test then drives the GUI through EngineHost's simulated
 * buttons, device acceleration and frame time. It checks the GUI strings, the log, the tester's
 * count and the children it spawned.
 */
using DebugGUI;
using UnityEngine;
using Xunit;

public class DebugGuiTests : EngineTest
{
    readonly SpritePerformanceTester tester;
    readonly GameObject home;

    public DebugGuiTests()
    {
        // The tester stays reachable through the field so the tests can read its count, its
        // children and its onDone event.
        tester = Make<SpritePerformanceTester>("Tester");
        tester._area = Make<Area>("Area");
        var prefab = new GameObject("Home");
        prefab.AddComponent<DevelopDebug>();
        EngineHost.RegisterAsset("Home", prefab);
        home = (GameObject)Object.Instantiate(prefab);
        // Registered under "Develop/Uni2D Swap"; after choosing "Uni2D" then "Swap", the first
        // test expects the tester's children to be clones of this object, named "Sprite(Clone)".
        EngineHost.RegisterAsset("Develop/Uni2D Swap", new GameObject("Sprite"));
        EngineHost.Step();
    }

    static void Press(params string[] texts)
    {
        // Each button press is followed by a frame, so the GUI redraws with the next button before
        // it is pressed.
        foreach (var t in texts) { EngineHost.PressButton(t); EngineHost.Step(); }
    }

    [Fact]
    public void ShakeShowsTabWhoseStartSpawnsChosenPrefabUntilFpsDrops()
    {
        bool done = false;
        tester.onDone += () => done = true;
        EngineHost.Step();
        // Nothing is drawn until the device is shaken.
        Assert.Empty(EngineHost.gui);
        // An acceleration of 3 on y counts as the shake that opens the tab.
        EngineHost.acceleration = new Vector3(0, 3, 0);
        Press("Uni2D", "Swap", "Start");
        EngineHost.Run(2);
        // Two simulated seconds at the normal frame time leave between 20 and 40 sprites spawned.
        Assert.InRange(tester.count, 20, 40);
        // A frame time of 0.1 s is 10 frames per second, the drop in frame rate that stops
        // spawning.
        EngineHost.frameTime = 0.1f;
        EngineHost.Run(1);
        Assert.Contains(" Done.", EngineHost.gui);
        // The done event fired, and every counted sprite is a child of the tester.
        Assert.Equal((true, tester.count), (done, tester.transform.childCount));
        Assert.Equal("Sprite(Clone)", tester.transform.GetChild(0).name);
    }

    [Fact]
    public void SwitchShowsWindowStopInterruptsRestartClearsMissingPrefabCannotStart()
    {
        // Clicking the DebugSwitch opens the window without a shake.
        new GameObject("Debug").AddComponent<DebugSwitch>().SendMessage("OnClick");
        // Start before any prefab is chosen only reports the null prefab.
        Press("Start");
        EngineHost.Step();
        Assert.Contains("can't start. prefab is null", EngineHost.gui);
        Press("Uni2D", "Swap", "Start");
        EngineHost.Run(1.5f);
        Press("Stop!");
        // The count is read right after Stop!; one more second must not change it.
        int count = tester.count;
        EngineHost.Run(1);
        Assert.Equal(count, tester.count);
        Assert.Contains("INTERRUPT: count=" + count + "\n", EngineHost.log);
        Press("Start");
        EngineHost.Step();
        // A new Start resets the count to 0 and removes the earlier sprites.
        Assert.Equal((0, 0), (tester.count, tester.transform.childCount));
    }
}
