/*
 * Checks that AppList opens its link with the language code current at each opening, first through
 * Show and then through the test GUI's Open button. It also checks that a WebLinkButton opens its
 * url when clicked.
 */
using UnityEngine;
using Xunit;

public class AppListTests : EngineTest
{
    [Fact]
    public void AppListOpensWithTheLanguageCodeFromTheCallAndTheButton()
    {
        var go = Off("App List");
        var list = go.AddComponent<AppList>();
        Set(list, "key", "someapp");
        Set(go.AddComponent<AppListTestGUI>(), "appList", list);
        go.SetActive(true);
        Application.systemLanguage = SystemLanguage.English;
        list.Show();
        // The language changes between the two openings, so each logged URL carries a different
        // code.
        Application.systemLanguage = SystemLanguage.Japanese;
        EngineHost.PressButton("Open");
        EngineHost.Step();
        Assert.Contains("OpenURL: http://applist.example/ad/someapp?lang=en", EngineHost.log);
        Assert.Contains("OpenURL: http://applist.example/ad/someapp?lang=ja", EngineHost.log);
        var link = Make<MivenoAppButton>().GetComponent<WebLinkButton>();
        link.url = Constants.Sns.otherAppUrl;
        link.SendMessage("OnClick");
        Assert.Contains("OpenURL: " + Constants.Sns.otherAppUrl, EngineHost.log);
    }
}
