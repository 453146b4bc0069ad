/*
 * Tests audio playback. AudiosControlCenter plays BGM from Resources or from a bundle written into
 * the save folder and keeps a single source. Audios steps a home track number down to one that
 * exists, plays and removes sound effects, and keeps the mute setting across runs. Prefab
 * registers an object with an AudioSource under a path. Sources advances one frame before
 * counting, so objects destroyed in the last frame are gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests : EngineTest
{
    static GameObject Prefab(string path, AudioClip clip = null)
    {
        // The object is named after the second path segment, e.g. "Audio/BGM Home 1" gives "BGM
        // Home 1" and instances named "BGM Home 1(Clone)".
        var p = new GameObject(path.Split('/')[1]);
        p.AddComponent<AudioSource>().clip = clip;
        EngineHost.RegisterAsset(path, p);
        return p;
    }

    /// <summary>The audio sources in the scene after a frame.</summary>
    static AudioSource[] Sources()
    {
        EngineHost.Step();
        return Object.FindObjectsOfType<AudioSource>();
    }

    [Fact]
    public void BgmComesFromResourcesOrTheDownloadedBundleOneTrackAtATime()
    {
        // The bundle holds one clip of one second named bgm_main_02, which Resources does not
        // provide.
        TestAssets.Write(saveFolder + "/BGM.unity.3d", TestAssets.Wav(1), "bgm_main_02.wav");
        var center = Make<AudiosControlCenter>();
        Set(center, "audioObj", Prefab("Test/BGM Box"));
        center.BgmAssetLoadStart();
        center.playBgm("bgm_main_01");
        var box = Sources().Single();
        Assert.Equal("bgm_main_01", box.clip.name);
        // Asking for the track already playing keeps the same source instead of replacing it.
        center.playBgm("bgm_main_01");
        Assert.Same(box, Sources().Single());
        center.playHomeBgm(2);
        box = Sources().Single();
        Assert.Equal("bgm_main_02", box.clip.name);
        center.playBgm("bgm_main_02");
        Assert.Same(box, Sources().Single());
        center.playProBgm("bgm_main_pro");
        Assert.Equal("bgm_main_pro", Sources().Single().clip.name);

        center.gameObject.SetActive(false); // unloads the bundle
        center.gameObject.SetActive(true);
        center.playHomeBgm(2);
        // After reactivation the bundle loads again, so time passes before the clip is read.
        EngineHost.Run(0.1f);
        var clip = Sources().Single().clip;
        Assert.True(clip && clip.name == "bgm_main_02"); // from the bundle loaded again
    }

    [Fact]
    public void HomeBgmStepsDownToALowerTrackOrGivesNull()
    {
        Make<Audios>();
        // The call runs on another thread with a five second limit, so a step-down that never ends
        // fails the test instead of hanging it. With no home prefab registered, the result is
        // null.
        var none = System.Threading.Tasks.Task.Run(() => Audios.PlayHomeBGM(3));
        Assert.True(none.Wait(5000));
        Assert.Null(none.Result);
        // Only track 1 exists now, so asking for 3 steps down to it.
        Prefab("Audio/BGM Home 1");
        Assert.Equal("BGM Home 1(Clone)", Audios.PlayHomeBGM(3).name);
    }

    [Fact]
    public void ClickedSoundPlaysThenIsRemovedWhenDone()
    {
        TestAssets.Write(saveFolder + "/se.zip", TestAssets.Wav(0.5f), "click.wav");
        var prefab = Prefab("Audio/SE Click", (AudioClip)new WWW("file://" + saveFolder + "/se.zip").assetBundle.Load("click"));
        prefab.AddComponent<AudioAutoDestroy>();
        Make<AudioClickPlay>().audioPrefab = prefab;
        TestAssets.Click(GameObject.Find("AudioClickPlay"));
        Assert.True(Sources().Single().isPlaying);
        // The clip lasts 0.5 s, so the instance still exists at 0.4 s and AudioAutoDestroy has
        // removed it by 0.6 s.
        EngineHost.Run(0.4f);
        Assert.NotNull(GameObject.Find("SE Click(Clone)"));
        EngineHost.Run(0.2f);
        Assert.Null(GameObject.Find("SE Click(Clone)"));
        Assert.Null(Audios.Play("SE None"));
    }

    [Fact]
    public void MuteIsKeptForTheNextRun()
    {
        Audios.isMute = true;
        PlayerPrefs.Save(); // as Unity does on quit
        Restart();
        AudioListener.volume = 1f;
        // Initialize reads the saved mute flag and sets the listener volume to 0. Clearing the
        // flag restores 1.
        Audios.Initialize();
        Assert.Equal(0f, AudioListener.volume);
        Audios.isMute = false;
        Assert.Equal(1f, AudioListener.volume);
    }
}
