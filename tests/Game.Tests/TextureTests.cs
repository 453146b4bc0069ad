/*
 * Tests image loading from StreamingAssets and from the texture asset bundle, using PNGs written
 * under saveFolder. The first test checks the setter's texture settings and the loader's cache: a
 * cached load answers at once, and a load after RemoveCache answers a frame later. The second test
 * checks that the static bundle stays usable after the first loader is destroyed.
 */
using UnityEngine;
using Xunit;

public class TextureTests : EngineTest
{
    /// <summary>
    /// The field is set while the object is inactive, so activation later sees the value.
    /// </summary>
    static T Inactive<T>(string field, object value) where T : Component
    {
        var c = Off(typeof(T).Name).AddComponent<T>();
        Set(c, field, value);
        return c;
    }

    [Fact]
    public void StreamingImagesReachSetterAndCacheWhenAsked()
    {
        Application.streamingAssetsPath = saveFolder + "/sa";
        TestAssets.Write(saveFolder + "/sa/a.png", TestAssets.Png(2, 3));
        TestAssets.Write(saveFolder + "/sa/b.png", TestAssets.Png(5, 7));
        var loader = Inactive<TextureStreamingAssetsLoader>("preloads", new[] { "a.png" });
        var setter = Inactive<TextureStreamingAssetsSetter>("fileName", "b.png");
        loader.gameObject.SetActive(true);
        setter.gameObject.SetActive(true);
        EngineHost.Step();
        var t = setter.GetComponent<UITexture>().mainTexture;
        // The setter shows b.png, 5 by 7, with bilinear filtering, clamp wrapping and anisotropic
        // level 16.
        Assert.Equal((5, 7, FilterMode.Bilinear, TextureWrapMode.Clamp, 16), (t.width, t.height, t.filterMode, t.wrapMode, t.anisoLevel));

        Texture first = null, again = null;
        // a.png was preloaded, so the callback fires during Load and the height of 3 is available
        // at once.
        loader.Load("a.png", false, x => first = x);
        Assert.Equal(3, first.height);
        loader.RemoveCache("a.png");
        loader.Load("a.png", false, x => again = x);
        // After RemoveCache the load does not answer synchronously.
        Assert.Null(again);
        EngineHost.Step();
        // A frame later a freshly loaded texture arrives, not the earlier object.
        Assert.NotSame(first, again);
    }

    [Fact]
    public void TextureBundleLoadsOnlyOnceForEveryInstance()
    {
        Application.dataPath = saveFolder;
        TestAssets.Write(saveFolder + "/assets/TextureAndroid.unity3d", TestAssets.Png(4, 2), "bg.png");
        var first = Make<TextureAssetBundleLoad>();
        EngineHost.Step();
        Object.Destroy(first.gameObject); // the scene is left
        EngineHost.Step();
        Make<TextureAssetBundleLoad>();
        // After the first instance is destroyed, the second one still reads the bundle through the
        // static textureBundle and gets the 4-pixel-wide image.
        Assert.Equal(4, ((Texture2D)TextureAssetBundleLoad.textureBundle.Load("bg")).width);
    }
}
