using System.Linq;
using UnityEngine;
using Xunit;

public class Job13TypewriterTests : EngineTest
{
    LabelTypewriter writer;
    EpilogueScreen screen;
    int closed;

    void Build(bool loop)
    {
        var go = new GameObject("Epilogue");
        go.SetActive(false);
        writer = go.AddComponent<LabelTypewriter>();
        writer.label = go.AddComponent<UILabel>();
        writer.label.text = "a\nb";
        writer.loop = loop;
        foreach (var n in new[] { "type", "return" }) EngineHost.RegisterAsset(n, new GameObject(n));
        writer.typeSoundPrefab = (GameObject)Resources.Load("type");
        writer.returnSoundPrefab = (GameObject)Resources.Load("return");
        screen = go.AddComponent<EpilogueScreen>();
        screen.labelTypewriter = writer;
        screen.onFinish += () => closed++;
        go.SetActive(true);
        EngineHost.Step();
    }

    static int Sounds(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)"); }

    [Fact]
    public void TextTypesOutWithSoundsAndOnlyThenTheEpilogueCloses()
    {
        Build(false);
        Assert.Equal("", writer.label.text);
        EngineHost.Run(0.2f);
        Assert.Equal(("a", 1), (writer.label.text, Sounds("type")));
        screen.Close();
        EngineHost.Run(0.2f);
        Assert.Equal(("a\n", 1, 1), (writer.label.text, Sounds("type"), Sounds("return")));
        Assert.Equal(0, closed);
        EngineHost.Run(0.2f);
        Assert.Equal(2, Sounds("type"));
        screen.Close();
        Assert.Equal(1, closed);
        Assert.DoesNotContain(EngineHost.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void LoopingTextStartsOverAndNeverLetsTheEpilogueClose()
    {
        Build(true);
        EngineHost.Run(0.6f);
        Assert.Equal("a\nb", writer.label.text);
        EngineHost.Run(1f);
        Assert.Equal("a", writer.label.text);
        screen.Close();
        Assert.Equal(0, closed);
    }
}
