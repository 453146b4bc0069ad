/*
 * Tests screen switching under ScreenRoot and tab switching with ChangeStateButton. The first test
 * wires ChangeScreenEventRegister onto the root and checks what each screen change does: menu
 * visibility, an analytics hit, the interstitial counter, and whether a save stamps
 * FieldWaveModel.logoutFieldTime. The second test builds a TabManager with hand-made tabs and
 * checks which visuals and objects a button click switches.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>ScreenRoot with ChangeScreenEventRegister; ChangeStateButton on a TabManager.</summary>
public class ScreenTests : EngineTest
{
    [Fact]
    public void ScreenChangesAreTrackedCountedAndHomeStampsTheLogoutTime()
    {
        // The storage object is named "Models" and uses fileName "save", which is the save.json
        // checked below.
        var storage = Make<DataStorage>("Models");
        storage.fileName = "save";
        foreach (var type in new[] { typeof(Models), typeof(CountModel), typeof(FieldWaveModel) }) storage.gameObject.AddComponent(type);
        Make<PlayerTracker>(); Make<IAPTransaction>(); Make<AdvertisementControl>(); Make<ScreenMenu>();
        var root = Make<StateManager>("ScreenRoot").gameObject.AddComponent<ScreenRoot>();
        root.gameObject.AddComponent<ChangeScreenEventRegister>();
        // These are the four screens the test switches between under the root.
        foreach (var name in new[] { "Home", "Collection", "Collection Detail", "Story" }) Off(name, root.transform);
        Models.Load();
        EngineHost.Step(); // the register hooks the changes
        var field = Models.Get<FieldWaveModel>();
        var counter = Models.Get<CountModel>().Select("ads/interstitial_count");

        // Switching to Home must also show ScreenMenu.
        root.ChangeScreen("Home");
        Assert.True(Linker.Get<ScreenMenu>().gameObject.activeSelf);
        field.logoutFieldTime = DateTime.MinValue;
        // Resetting the time first proves this Save wrote it; the check below allows one minute of
        // slack against UtcNow.
        Models.Save(); // on Home every save stamps the time
        Assert.True(field.logoutFieldTime > DateTime.UtcNow.AddMinutes(-1));
        field.logoutFieldTime = DateTime.MinValue;
        // TryChangeScreen returns the GameObject of the screen it switched to.
        Assert.Same(root.transform.Find("Story").gameObject, root.TryChangeScreen("Story"));
        // The time was reset just before the switch, so the stamp and the file both come from
        // leaving Home.
        Assert.True(field.logoutFieldTime > DateTime.MinValue && File.Exists(Path.Combine(saveFolder, "save.json"))); // stamped, saved
        Assert.False(root.transform.Find("Home").gameObject.activeSelf || Linker.Get<ScreenMenu>().gameObject.activeSelf);
        Assert.Contains(GoogleAnalyticsForApps.hits, h => h.EndsWith("appview Story"));
        // Starting from 0, only the Home switch counted, so the counter reads 1.
        Assert.Equal(1, counter.count); // Story is not counted
        field.logoutFieldTime = DateTime.MinValue;
        Models.Save(); // away from Home the time stays
        Assert.Equal(DateTime.MinValue, field.logoutFieldTime);

        // Parked one below showChangeScreenInterstitialCountPer, so the next counted switch
        // reaches it.
        counter.Set(Constants.Ads.showChangeScreenInterstitialCountPer - 1);
        root.ChangeScreen("Collection"); // reaches the limit: back to 0
        root.ChangeScreen("Collection Detail");
        root.ChangeScreen("Collection");
        // A final 0 means the reset happened and that neither the Collection Detail switch nor the
        // return to Collection raised the counter.
        Assert.Equal(0, counter.count);
    }

    [Fact]
    public void ChangeStateButtonSwapsTabVisualsAndActivatesOtherStates()
    {
        var tabs = Make<TabManager>("Tabs");
        tabs.defaultState = "Info";
        // Each tab gets an active "default" widget and an inactive "selected" object, wired into
        // the private _default and _selected fields.
        Func<string, GameObject> newTab = name =>
        {
            var tab = Make<Tab>(name, tabs.transform);
            Set(tab, "_default", Make<UIWidget>("default", tab.transform).gameObject);
            Set(tab, "_selected", Off("selected", tab.transform));
            return tab.gameObject;
        };
        // A tab counts as selected only when its "selected" object is shown and its "default" one
        // is hidden.
        Func<GameObject, bool> selected = tab => tab.transform.Find("selected").gameObject.activeSelf && !tab.transform.Find("default").gameObject.activeSelf;
        var info = newTab("Info");
        var page = Off("Page", tabs.transform);
        var button = Make<ChangeStateButton>("Button", info.transform);
        button.to = newTab("Shop");
        EngineHost.Step();
        button.SendMessage("OnClick");
        // Info stays active while its visuals switch to unselected and Shop's switch to selected.
        Assert.Equal((true, false, true), (info.activeSelf, selected(info), selected(button.to)));
        // Aiming the button at a non-tab object makes the click activate that object.
        button.to = page;
        button.SendMessage("OnClick");
        Assert.True(page.activeSelf);
        // Returning to the default state hides the page again and reselects Info.
        tabs.ChangeState("Info");
        Assert.Equal((false, true), (page.activeSelf, selected(info)));
    }
}
