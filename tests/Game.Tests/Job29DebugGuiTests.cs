using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class Job29DebugGuiTests : EngineTest
{
    readonly SpritePerformanceTester tester;
    readonly GameObject home;

    public Job29DebugGuiTests()
    {
        tester = Make<SpritePerformanceTester>("Tester");
        tester._area = Make<Area>("Area");
        var prefab = new GameObject("Home");
        prefab.AddComponent<DevelopDebug>();
        EngineHost.RegisterAsset("Home", prefab);
        home = (GameObject)Object.Instantiate(Resources.Load("Home"));
        EngineHost.RegisterAsset("Develop/Uni2D Swap", new GameObject("Sprite"));
        EngineHost.Step();
    }

    static void Press(string text) { EngineHost.PressButton(text); EngineHost.Step(); }

    [Fact]
    public void Shake_shows_the_tab_whose_Start_spawns_the_chosen_prefab_until_fps_drops()
    {
        bool done = false;
        tester.onDone += () => done = true;
        EngineHost.Step();
        Assert.Empty(EngineHost.gui);
        home.GetComponent<DoOnShake>().Shake();
        Press("Uni2D");
        Press("Swap");
        Press("Start");
        Assert.Contains("Uni2D Swap", EngineHost.gui);
        EngineHost.Run(2);
        Assert.InRange(tester.count, 20, 40);
        EngineHost.frameTime = 0.1f;
        EngineHost.Run(1);
        Assert.True(done);
        Assert.Contains(" Done.", EngineHost.gui);
        Assert.Equal(tester.count, tester.transform.childCount);
        Assert.Equal("Sprite(Clone)", tester.transform.GetChild(0).name);
    }

    [Fact]
    public void Switch_shows_the_window_Stop_interrupts_restart_clears_and_a_missing_prefab_cannot_start()
    {
        new GameObject("Debug").AddComponent<DebugGUI.DebugSwitch>().SendMessage("OnClick");
        Press("Start");
        EngineHost.Step();
        Assert.Contains("can't start. prefab is null", EngineHost.gui);
        Press("Uni2D");
        Press("Swap");
        Press("Start");
        EngineHost.Run(1.5f);
        Press("Stop!");
        int count = tester.count;
        EngineHost.Run(1);
        Assert.Equal(count, tester.count);
        Assert.Contains("INTERRUPT: count=" + count + "\n", EngineHost.log);
        Press("Start");
        EngineHost.Step();
        Assert.Equal(0, tester.count);
        Assert.Equal(0, tester.transform.childCount);
    }

    [Fact]
    public void Controls_draw_and_call_back_and_tabs_switch_pages()
    {
        var window = Make<DebugGUI.Window>();
        window.visible = true;
        bool on = false;
        var got = new List<object>();
        var second = new DebugGUI.Panel(new DebugGUI.Control[]
        {
            new DebugGUI.Toggle("sound", () => on, v => on = v),
            new DebugGUI.Slider("speed", 0, 2, () => 1.5f, v => got.Add(v)),
            new DebugGUI.ScrollListBox(new[] { new DebugGUI.ListBoxOption("b", 2) }, o => got.Add(o.value)),
        });
        window.controls.Add(new DebugGUI.TabControl(new[]
        {
            new DebugGUI.TabPage("one", new DebugGUI.LabelField("x", "y")),
            new DebugGUI.TabPage("two", second),
        }));
        EngineHost.Step();
        Assert.Equal(new[] { "one", "two", "x", "y" }, EngineHost.gui);
        Press("two");
        Press("sound");
        Press("b");
        Assert.Equal(new[] { "one", "two", "sound", "speed", null, "b" }, EngineHost.gui);
        Assert.True(on);
        Assert.Equal(new object[] { 1.5f, 1.5f, 1.5f, 2 }, got);
    }
}
