/*
 * Exercises several small UI behaviours: paged scrolling, one-shot anchoring, stopping and bobbing
 * tween effects, a level-up fade chain and a shop/menu button swap. Each test builds an inactive
 * object, wires component fields, activates it, and advances engine time with Step or Run before
 * asserting positions, enabled flags or destruction.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiPiecesTests : EngineTest
{
    /// <summary>
    /// The sprite is added first so the tween has a widget to drive; the level-up test reads the
    /// faded alpha back from that sprite.
    /// </summary>
    static T Tween<T>(GameObject go) where T : UITweener
    {
        go.AddComponent<UISprite>();
        return go.AddComponent<T>();
    }

    [Fact]
    public void ScrollPagesBy325WithinTheChildCount()
    {
        var target = new GameObject("Grid");
        for (int i = 0; i < 3; i++) new GameObject("Page").transform.parent = target.transform;
        var scroll = Make<Scroll>();
        Set(scroll, "target", target);
        EngineHost.Step();
        var xs = new List<float>();
        // Three pages allow two steps of 325: right moves go 0, -325, -650 and the third is
        // refused; left moves return -325, 0 and the third is refused, each refusal logging one
        // entry.
        for (int i = 0; i < 6; i++, xs.Add(target.transform.localPosition.x))
            if (i < 3) scroll.moveRight(); else scroll.moveLeft();
        Assert.Equal(new[] { -325f, -650f, -650f, -325f, 0f, 0f }, xs);
        Assert.Equal(new[] { "到头了_right", "到头了_left" }, EngineHost.log);
    }

    [Fact]
    public void AnchorAppliesOnceAtOnceOrAfterATenthSecondWithAnEnemyTag()
    {
        // Untagged, the control disables itself on the first step; with an enemy tag sprite it
        // stays enabled until the delay passes, which is well inside 0.3 s.
        foreach (var tagged in new[] { false, true })
        {
            var frame = Make<UIWidget>("Frame");
            var c = Off("Tag").AddComponent<AnchorControl>();
            var a = c.anchoter = c.gameObject.AddComponent<UIAnchor>();
            a.enabled = false;
            a.side = UIAnchor.Side.TopRight;
            a.container = frame;
            if (tagged) c.enemyTag = c.gameObject.AddComponent<UISprite>();
            c.gameObject.SetActive(true);
            EngineHost.Step();
            Assert.Equal(tagged, c.enabled);
            EngineHost.Run(0.3f);
            Assert.False(c.enabled);
            // Moving the frame afterwards must not move the object, which keeps the (50, 50, 0)
            // top-right position from its single application.
            frame.transform.position = new Vector3(10, 0, 0);
            EngineHost.Run(0.5f);
            Assert.Equal(new Vector3(50, 50, 0), c.transform.position);
        }
    }

    [Fact]
    public void ShockEffectStopsAtTheOriginAndOtherEffectsBob()
    {
        var shock = new GameObject("Shock");
        var fx = new GameObject("Effect");
        fx.transform.parent = shock.transform;
        Tween<TweenPosition>(fx).to = Vector3.one;
        fx.AddComponent<EffectControl>();
        EngineHost.RegisterAsset("Shock", shock);
        // A copy of the registered Shock asset holds its effect under a Shock parent, and that
        // effect's tween must end disabled at the origin.
        var stopped = ((GameObject)Object.Instantiate(shock)).transform.GetChild(0);
        var bob = Off("Bob", new GameObject("Board").transform).AddComponent<EffectControl>();
        EventDelegate.Add(Tween<TweenPosition>(bob.gameObject).onFinished, bob.PosReSet);
        bob.gameObject.SetActive(true);
        EngineHost.Run(0.5f);
        Assert.Equal((false, Vector3.zero), (stopped.GetComponent<TweenPosition>().enabled, stopped.localPosition));
        EngineHost.Run(0.6f);
        // By 1.1 s the first bob has finished: PosReSet put it back at y 0 and removed the tween.
        // By 2.6 s a new tween runs from 20 to -8; a second later it too is removed at -8, and by
        // 5.1 s another has been added.
        Assert.Equal((0f, null), (bob.transform.localPosition.y, bob.GetComponent<TweenPosition>()));
        EngineHost.Run(1.5f);
        var n = bob.GetComponent<TweenPosition>();
        Assert.Equal((20f, -8f), (n.from.y, n.to.y));
        EngineHost.Run(1f);
        Assert.Equal((-8f, null), (bob.transform.localPosition.y, bob.GetComponent<TweenPosition>()));
        EngineHost.Run(1.5f);
        Assert.NotNull(bob.GetComponent<TweenPosition>());
    }

    [Fact]
    public void LevelUpFadesOutThenTheCoverThenDeletesItself()
    {
        var c = Off("Levelup Popup").AddComponent<LevelUpEffectControl>();
        c.LevelSE = new GameObject("SE");
        var text = c.levelUpAlpha = Tween<TweenAlpha>(new GameObject("Text"));
        text.from = 0;
        EventDelegate.Add(text.onFinished, c.LevelUpSpriteClear);
        var cover = Tween<TweenAlpha>(c.FadeObj = new GameObject("Cover"));
        cover.enabled = false;
        EventDelegate.Add(cover.onFinished, c.DeleteLevelObj);
        c.gameObject.SetActive(true);
        // At 1.1 s the SE copy exists and the text fade runs while the cover waits. By 2.1 s the
        // text has reached alpha 0 and started the cover. By 3.1 s the component is destroyed, so
        // Unity's bool conversion of c is false.
        EngineHost.Run(1.1f);
        Assert.NotNull(GameObject.Find("SE(Clone)"));
        Assert.Equal((true, false), (text.enabled, cover.enabled));
        EngineHost.Run(1f);
        Assert.Equal((0f, true), (text.GetComponent<UISprite>().alpha, cover.enabled));
        EngineHost.Run(1f);
        Assert.False(c);
    }

    [Fact]
    public void ShopAndMenuButtonsSwap()
    {
        var c = Off("Buttons").AddComponent<ShopMenuButtonControl>();
        var menu = c.screenMenuButtons = new GameObject("Menu");
        var shop = c.shopButton = new GameObject("Shop");
        menu.SetActive(false);
        c.gameObject.SetActive(true);
        // Read right after activation, this shows that start-up turns the menu buttons on even
        // though they were set inactive.
        var seen = menu.activeSelf;
        c.SetShopButton();
        Assert.Equal((true, false, true), (seen, menu.activeSelf, shop.activeSelf));
        c.SetScreenButton();
        Assert.Equal((true, false), (menu.activeSelf, shop.activeSelf));
    }
}
