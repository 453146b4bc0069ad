using System.Linq;
using UnityEngine;
using Xunit;

public class Job13TypewriterTests : EngineTest
{
    int closed;

    EpilogueScreen Epilogue(bool loop)
    {
        var go = new GameObject();
        go.SetActive(false);
        var writer = go.AddComponent<LabelTypewriter>();
        (writer.label = go.AddComponent<UILabel>()).text = "a\nb";
        writer.loop = loop;
        writer.typeSoundPrefab = new GameObject("type");
        writer.returnSoundPrefab = new GameObject("return");
        var screen = go.AddComponent<EpilogueScreen>();
        screen.labelTypewriter = writer;
        screen.onFinish += () => closed++;
        go.SetActive(true);
        EngineHost.Step();
        return screen;
    }

    static int Sounds(string name) => Object.FindObjectsOfType<GameObject>().Count(g => g.name == name + "(Clone)");

    [Fact]
    public void TextTypesOutWithSoundsAndOnlyThenTheEpilogueCloses()
    {
        var screen = Epilogue(false);
        var label = screen.labelTypewriter.label;
        Assert.Equal("", label.text);
        EngineHost.Run(0.5f);
        screen.Close();
        Assert.Equal(("a\n", 1, 1, 0), (label.text, Sounds("type"), Sounds("return"), closed));
        EngineHost.Run(0.2f);
        screen.Close();
        Assert.Equal(("a\nb", 2, 1), (label.text, Sounds("type"), closed));
    }

    [Fact]
    public void LoopingTextStartsOverAndTheEpilogueNeverCloses()
    {
        var screen = Epilogue(true);
        EngineHost.Run(1.7f);
        screen.Close();
        Assert.Equal(("a", 0), (screen.labelTypewriter.label.text, closed));
    }
}
