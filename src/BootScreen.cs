/*
 * Drives the first screen after launch. Awake loads saved models and static metadata, unlocks the
 * starting hero, sets up audio, grants the daily free booster, puts a random unlocked enemy
 * walking on screen and starts the BGM asset load. The model and metadata loads come first because
 * the later steps read them. The Start coroutine then lifts the loading blocker, waits two
 * seconds, builds the menu and either jumps to the ending stage or starts the tutorial. OnDisable
 * shows the banner and may enable the BGM downloader.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ゲーム開始直後の環境読み込み画面。
/// </summary>
public class BootScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject BgmDownloadObj;
    public CharacterAnimator animator;
    public EnemyMetadata Lisa;

    private void Awake()
    {
        BgmDownloadObj = GameObject.FindGameObjectWithTag("BgmDownLoad");
        Localization.language = "Japanese";

        //  値の覚え。
        Models.Load();

        //  静的な値の初期化はここでした。
        Metadatas.Load(false);

        //  最初の値のセットアップ
        this.SetupInitialData();

        Audios.Initialize();

        this.GiveDailyFreeEnemyBooster();

        UpdateLoadingHero();
        Linker.Get<AudiosControlCenter>().BgmAssetLoadStart();
    }
    
    private void UpdateLoadingHero()
    {
        // Only enemies whose isLocked is false are candidates; when the lottery gives null, the
        // inspector-assigned Lisa walks instead.
        var metadata = new Lottery().ChooseOne(Metadatas.GetMetadatas<EnemyMetadata>().Where(meta => meta.isLocked == false).ToArray());
        if (metadata == null) {
            metadata = Lisa;
        }
        animator.characterMetadata = metadata;
        animator.PlayAnimation("Walk", true);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private IEnumerator Start()
    {
        yield return null;

        Linker.Get<LoadingBlocker>().enabled = false;

        yield return new WaitForSeconds(2f);

        // The text ad appears only once the saved stage number is 3 or more; a missing key reads
        // as 0.
        if (PlayerPrefs.GetInt("StageNumber") >= 3)
        {
            imobileTextControl imobileText = Linker.Get<imobileTextControl>();
            imobileText.Show();
        }

        CreateMenu();

        //エンディング画面からの遷移の場合、EnddingStageに遷移。
        if (PlayerPrefs.GetString("EnddingStart") == ("true"))
        {
            Linker.Get<ScreenRoot>().ChangeScreen("EnddingStage", null);
            yield break;
        }

        Linker.Get<TutorialManager>().StartTutorial();
        yield break;
    }

    /// <summary>
    /// ゲームスタート時のメニューバー生成。
    /// </summary>
    private void CreateMenu()
    {
        var menuInstance = Instantiate(Resources.Load("Menu")) as GameObject;
        var ui = base.gameObject.GetComponentInParent<UIRoot>();
        menuInstance.transform.parent = ui.transform;
        menuInstance.transform.localScale = Vector3.one;
        menuInstance.transform.localPosition = Vector3.zero;
    }

    private void SetupInitialData()
    {
        var locked = Models.Get<LockedModel>();
        locked.Unlock("character/Hero Student");
    }

    /// <summary>
    /// 敵を倒す竹アイテムが無料でもらえる機能。
    /// </summary>
    private void GiveDailyFreeEnemyBooster()
    {
        var inventory = Linker.Get<Inventory>();
        var key = "GiveFreeEnemyBoosterTime";
        var data = PlayerPrefs.GetString(key, string.Empty);
        if (data == string.Empty)
        {
            // With no stored time, yesterday at 23:59:59 is used, which is not later than today's
            // midnight, so the first run grants the booster.
            data = DateTimeSerializer.Serialize(DateTime.Today.AddSeconds(-1)).ToString();
        }

        var lastExecuted = DateTimeSerializer.Deserialize(data);
        // Granted once per calendar day: a grant at 10:00 today is later than midnight and returns
        // here, while one at 23:00 yesterday passes and grants again.
        if (lastExecuted > DateTime.Today)
        {
            return;
        }

        // Sets the count to 1 rather than adding, so unused boosters do not pile up.
        inventory.freeEnemyBooster.count = 1;
        PlayerPrefs.SetString(key, DateTimeSerializer.Serialize(DateTime.Now).ToString());
        PlayerPrefs.Save();
    }

    private void OnDisable()
    {
        Linker.Get<AdvertisementControl>().ShowBanner();
        // The downloader is enabled only from hero level 2 while the completion flag is not
        // "true".
        if (Models.Get<HeroModel>().level >= 2 && PlayerPrefs.GetString("BGMDownLoadComplete") != "true")
        {
            BgmDownloadObj.GetComponent<DownLoadCenter>().enabled = true;
        }
    }
}
