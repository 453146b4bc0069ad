/*
 * Tests AndroidBackButton dispatch. Button builds an inactive object, sets priority, method name
 * and enabled state, then activates it and points target at a Receiver that counts OnBack calls.
 */
using UnityEngine;
using Xunit;

public class BackKeyTests : EngineTest
{
    public class Receiver : MonoBehaviour
    {
        public int backs;
        void OnBack() { backs++; }
    }

    static Receiver Button(int priority, bool enabled = true)
    {
        var go = Off("Back");
        var button = go.AddComponent<AndroidBackButton>();
        button.priority = priority; button.method = "OnBack"; button.enabled = enabled;
        go.SetActive(true);
        return (Receiver)(button.target = go.AddComponent<Receiver>());
    }

    static void Press(KeyCode key) { EngineHost.PressKey(key); EngineHost.Step(); }

    [Fact]
    public void BackKeyReachesOnlyTheFirstEnabledOfTheHighestPriority()
    {
        var low = Button(1); var first = Button(5); var second = Button(5); var off = Button(9, false);
        // Each of the three keys reaches only the first priority 5 button. The disabled priority 9
        // button and the priority 1 button get nothing. After the first button is disabled, the
        // next Escape goes to the second.
        Press(KeyCode.Escape); Press(KeyCode.Home); Press(KeyCode.Menu);
        first.GetComponent<AndroidBackButton>().enabled = false;
        Press(KeyCode.Escape);
        Assert.Equal(new[] { 0, 3, 1, 0 }, new[] { low.backs, first.backs, second.backs, off.backs });
    }
}
