/*
 * Checks that a typewriter label on an epilogue screen types its text out line by line, spawning a
 * type sound per character and a return sound per line break, and that Close fires onFinish only
 * once all text is shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TypewriterTests : EngineTest
{
    /// <summary>
    /// Counts spawned sound copies by the "(Clone)" suffix that Instantiate adds, so two typed
    /// characters give two "t(Clone)" objects.
    /// </summary>
    static int Sounds(string n) => Object.FindObjectsOfType<GameObject>().Count(g => g.name == n + "(Clone)");

    [Fact]
    public void TextTypesOutWithSoundsAndOnlyThenTheEpilogueCloses()
    {
        var go = Off("Epilogue");
        var w = go.AddComponent<LabelTypewriter>();
        (w.label = go.AddComponent<UILabel>()).text = "a\nb";
        (w.typeSoundPrefab, w.returnSoundPrefab) = (new GameObject("t"), new GameObject("r"));
        var s = go.AddComponent<EpilogueScreen>();
        s.labelTypewriter = w;
        int closed = 0;
        s.onFinish += () => closed++;
        go.SetActive(true);
        EngineHost.Run(0.5f);
        // At 0.5 s only "a" and its line break are out, so this Close must not count; the Close
        // after "b" does.
        s.Close();
        Assert.Equal(("a\n", 1, 1, 0), (w.label.text, Sounds("t"), Sounds("r"), closed));
        EngineHost.Run(0.2f);
        s.Close();
        Assert.Equal(("a\nb", 2, 1), (w.label.text, Sounds("t"), closed));
    }
}
