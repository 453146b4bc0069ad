/*
 * Plays the first tutorial story from start to finish. The setup fills ad components, an empty
 * texture loader, registered audio assets and a Story screen holding a StoryPlayer whose fade-out
 * tween calls OnFadeOutFinished. Setting TutorialFirstStory and switching to Story starts
 * playback, clicks advance it line by line, and the final fade returns to Home and clears the
 * flag.
 */
using System.Linq;
using Story;
using UnityEngine;
using Xunit;

public class StoryTests : EngineTest
{
    /// <summary>
    /// Creates an AudioSource object and registers it as the asset at path.
    /// </summary>
    static GameObject Sound(string path)
    {
        var go = Make<AudioSource>().gameObject;
        EngineHost.RegisterAsset(path, go);
        return go;
    }

    [Fact]
    public void TutorialStory1PlaysLineByLineThenReturnsHome()
    {
        var ads = Off("Ads");
        foreach (var t in new[] { typeof(AdvertisementControl), typeof(ImobleBannerSwitchControl), typeof(NendUnityPlugin.AD.NendAdBanner), typeof(AdMobBanners) })
            BootScene.Fill(ads.AddComponent(t));
        var loader = Off("Loader");
        // An empty preload list lets the loader start without reading any files.
        Set(loader.AddComponent<TextureStreamingAssetsLoader>(), "preloads", new string[0]);
        loader.SetActive(true);
        Set(Make<AudiosControlCenter>(), "audioObj", Sound("BGM"));
        Sound("Audio/Voice/VoicePlayer");
        var root = Make<StateManager>().gameObject.AddComponent<ScreenRoot>();
        new GameObject("Home").transform.parent = root.transform;
        var story = Make<StoryManager>("Story", root.transform).gameObject;
        story.SetActive(false);
        var player = BootScene.Fill(Make<StoryPlayer>(null, story.transform));
        var fade = Get<TweenAlpha>(player, "fadeOut");
        fade.enabled = false;
        fade.gameObject.AddComponent<UISprite>();
        // When the disabled fade finishes, it calls OnFadeOutFinished, which ends the story.
        EventDelegate.Add(fade.onFinished, player.OnFadeOutFinished);
        Get<TweenAlpha>(player, "fadeIn_Story").gameObject.SetActive(false);
        Set(player, "showWordUnits", true);
        var words = Get<StoryWordManager>(player, "wordManager");
        var name = Get<UILabel>(player, "Name");
        // Reads the name of the clip on the player's voice source.
        string Voice() => player.audioObj.GetComponent<AudioSource>().clip.name;

        // The flag set on this instance is read back as false on another new instance at the end,
        // so it is shared across instances.
        new StoryManager().TutorialFirstStory = true;
        root.ChangeScreen("Story");
        EngineHost.Run(1.2f);
        var letters = words.GetComponentsInChildren<UILabel>(true);
        // After 1.2 seconds the first speaker is shown, letter 24 has the expected text and
        // colour, and the line is still typing.
        Assert.Equal(("ある人", "S", new Color(1f, 128 / 255f, 0f), false), (name.text, letters[24].text, letters[24].color, words.IsAllVisible));
        Assert.Equal((16, "main_01_01"), (Get<UITexture>(player, "background").width, Voice()));
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip?.name == "bgm_main_pro");
        // The first click completes the typing line.
        player.OnClick();
        EngineHost.Run(0.06f);
        Assert.True(words.IsAllVisible);
        player.OnClick();
        EngineHost.Run(0.3f);
        // The second click moves to the next line, which has a new speaker, mixed font sizes of 40
        // and 25, and the next voice clip.
        Assert.Equal(("Hero", 40, 25, "main_01_02"), (name.text, letters[1].fontSize, letters[5].fontSize, Voice()));
        Assert.True(Get<UITexture>(player, "leftChar").mainTexture == null && Get<UITexture>(player, "centerChar").mainTexture != null);
        EngineHost.Run(1.2f);
        player.OnClick();
        EngineHost.Run(1.2f);
        // The last click ends the story, returns to Home and clears TutorialFirstStory.
        Assert.Equal(("Home", false), (root.stateManager.currentStateName, new StoryManager().TutorialFirstStory));
    }
}
