/*
 * Drives the home screen's experience bar. Each expBarAnimation call adds 1 or 2 experience,
 * refreshes the bar and label, and schedules a save about a second later. When the add reports a
 * level-up, it blocks touches, advances the stored stage number, waits for dialogs to close and
 * shows a level-up popup. A follow-up sequence then updates the level display, may run the BGM
 * download and may download and open the next story. SetExp lets each enable period handle one
 * level-up, and OnEnable re-arms it.
 */
using UnityEngine;
using System.Collections;
using System;

public class ExpControlCenter : MonoBehaviour
{
    [SerializeField]
    public UIProgressBar expBar;
    [SerializeField]
    public UISprite bar;
    [SerializeField]
    public GameObject DownLoadObj;
    [SerializeField]
    public GameObject BgmDownLoadObj;

    public UILabel expValueLabel;

    public int exp = 1;
    public LevelControlCenter levelControl;
    public bool SetExp = true;
    bool once = true;

    /// <summary>
    /// Static flag raised from the start of a level-up, across the dialog wait, until the popup's
    /// sequence has started.
    /// </summary>
    public static bool cantTouch = false;

    private GameObject _levelUpPop;
    private AppDialogs _appDialogs;

    private bool LevelUping;
    public bool LevelUpingFlag
    {
        get
        {
            return LevelUping;
        }
        set
        {
            LevelUping = value; 
        }
    }
    public int level
    {
        get
        {
            return LevelUpManager.heroModel.level;
        }
    }

    public int ExpValue
    {
        get
        {
            return (int)LevelUpManager.levelTotalExp;
        }
    }
    void Start()
    {
		// The label shows total and required experience, for example "7/20".
		expValueLabel.text = string.Format ("{0}/{1}", LevelUpManager.levelTotalExp, LevelUpManager.levelRequiredTotalExp);

        if (levelControl == null)
        {
            levelControl = GameObject.FindGameObjectWithTag("LevelBoard").GetComponent<LevelControlCenter>();
        }
        levelControl.levelNumberSet(LevelUpManager.heroModel.level);

        // Writes back the stored value; when the key is absent GetInt gives 0, so the key exists
        // from then on.
        PlayerPrefs.SetInt("StageNumber", PlayerPrefs.GetInt("StageNumber"));

        // The two download objects are found by tag, which finds only active objects, and they
        // replace any inspector values.
        DownLoadObj = GameObject.FindGameObjectWithTag("DownLoadObj");

        BgmDownLoadObj = GameObject.FindGameObjectWithTag("BgmDownLoad");

        _appDialogs = Linker.Get<AppDialogs>();
    }

    private float UpdateWaitTime = 1f;
    private bool UpdateFlag = false;

    void Update()
    {
        // Debug
        if (Input.GetKeyDown(KeyCode.Z))
        {
            exp = -1;
            expBarAnimation();
        }
        else if (Input.GetKey(KeyCode.X))
        {
            exp = 10;
            expBarAnimation();
        }

        // Save debounce: each expBarAnimation resets the timer, and Models.Save runs once more
        // than a second after the last call. For example, calls at 0 s and 0.6 s give one save at
        // about 1.6 s.
        if (UpdateFlag)
        {
            UpdateWaitTime += Time.deltaTime;

            if (UpdateWaitTime > 1f)
            {
                UpdateWaitTime = 0f;
                UpdateFlag = false;

                // Save
                Models.Save();
            }
        }
    }

    public void expBarAnimation()
    {
        // The gain doubles while at least one gain-exp ticket is held; the ticket count is not
        // changed here.
        exp = (Linker.Get<Inventory>().gainExpTicket.count > 0) ? 2 : 1;

        StartCoroutine(expControl());

        UpdateFlag = false;
        UpdateFlag = true;
        UpdateWaitTime = 0f;
    }

    IEnumerator expControl()
    {
        if (expBar == null)
            yield break;

        // With SetExp false, AddExp is skipped entirely, so after one level-up further calls only
        // count toward the advertisement control until OnEnable.
        if (SetExp && LevelUpManager.AddExp(exp))
        {
			Linker.Get<ScreenMenu>().Hide();


            cantTouch = true;
            LevelUpingFlag = true;
            SetExp = false;
            // The stage number advances with the level-up and is saved at once, before the popup.
            PlayerPrefs.SetInt("StageNumber", PlayerPrefs.GetInt("StageNumber") + 1);
            Models.Save();

            // Dialog とエネミーが全て閉じられるまで待つ
            yield return new WaitForSeconds(2f);
            // A fixed two-second pause, then a wait until every app dialog is closed and
            // HomeScreen is not creating one.
            yield return StartCoroutine(WaitForCloseDialog());

            _levelUpPop = Instantiate(Resources.Load("Home/Levelup Popup")) as GameObject;
            _levelUpPop.transform.parent = GameObject.Find("UIRoot").transform;
            _levelUpPop.transform.localScale = Vector3.one * 2f;
            _levelUpPop.transform.localPosition = Vector3.zero;

            if (LevelUpManager.levelTotalExp >= 0)
            {
                // levelUpStartWait runs up to its first yield, and then the remaining total is
                // removed by adding its negation, so a total of 7 becomes AddExp(-7).
                StartCoroutine("levelUpStartWait");
                long Extraexp = LevelUpManager.levelTotalExp;
                LevelUpManager.AddExp((int)-Extraexp);
            }

            // Touches are re-enabled as soon as the sequence starts, not when it ends.
            cantTouch = false;
        }
        else
        {
            Linker.Get<AdvertisementControl>().getCount++;
        }

        // Only the first call in this component's lifetime creates a board story controller with
        // startFlag set; the controller is not kept.
        if (once)
        {
            //ボードストーリースクリプトが入ったオブジェクトを生成
            once = false;

            BoardStory.BoardStoryControl boardStoryControl = new BoardStory.BoardStoryControl();
            boardStoryControl.startFlag = true;
        }

        // ゲージアニメーション
        expBar.value = LevelUpManager.expRate;
		expValueLabel.text = string.Format ("{0}/{1}", LevelUpManager.levelTotalExp, LevelUpManager.levelRequiredTotalExp);
    }

    IEnumerator PlayStorySelect()
    {
        Story.Stories data = new Story.Stories();

        var storyNumber = 0;

        // StageNumber was already advanced by the level-up, so subtracting one gives the index of
        // the story just unlocked. Stage 3 gives index 2, and the download looks for "Story3".
        storyNumber = PlayerPrefs.GetInt("StageNumber") - 1;

        yield return StartCoroutine(StoryDownLoad(storyNumber, data));

        // Index 8 only downloads and does not change screen.
        if (storyNumber == 8)
        {
            
        }
        else
        {
            var _level = 0;

            _level = PlayerPrefs.GetInt("StageNumber");

            // The story is set up only when the index fits the list, but the screen changes either
            // way.
            if (_level <= data.list.Count)
            {
                Story.StoryManager storyManager = new Story.StoryManager();
                storyManager.HomeReturnFlag = true;
                storyManager.LevelUpStoryBox = data.list[storyNumber];
            }

			Linker.Get<ScreenRoot>().ChangeScreen("Story", null);
        }
    }

    IEnumerator BgmDownLoad()
    { 
        // Polls once per frame. Closing the center's failure dialog also sets Finished, so the
        // wait ends after a failure too.
        DownLoadCenter downloadCenter = BgmDownLoadObj.GetComponent<DownLoadCenter>();
        downloadCenter.enabled = true;
        downloadCenter.Run();
        while (!downloadCenter.Finished)
        {
            yield return null;
        }
    }

    IEnumerator StoryDownLoad(int storyNumber, Story.Stories data)
    {
        DownLoadCenter downloadCenter = DownLoadObj.GetComponent<DownLoadCenter>();
        downloadCenter.story = null;

        // Picks the first story whose name contains "Story" and whose text after the first five
        // characters parses to storyNumber + 1. With no match, story stays null and the center
        // skips its story step.
        foreach (var story in data.list)
        {
            var resultIndex = story._Name.IndexOf("Story");
            int number;

            if (resultIndex != -1 && int.TryParse(story._Name.Substring("Story".Length), out number) && number == storyNumber + 1)
            {
                downloadCenter.story = story;
                break;
            }
        }
    
        downloadCenter.enabled = true;
        downloadCenter.Run();
        while (!downloadCenter.Finished)
        {	
            yield return null;
        }
    }

    IEnumerator levelUpStartWait()
    {
        Linker.Get<HomeScreen>().Levelup();

        levelControl.levelNumberSet(LevelUpManager.heroModel.level);

        // Waits until the object tagged "LevelUp" is gone before removing the popup.
        yield return StartCoroutine(WaitForLevelUpEffect());

        Destroy(_levelUpPop);

        // BGM downloads repeat on level-ups until a BGM-only run stores "BGMDownLoadComplete".
        if (PlayerPrefs.GetString("BGMDownLoadComplete") != "true")
        {
            yield return StartCoroutine(BgmDownLoad());
        }

        //ステージが1より大きかったら
        if (level > 1)
        {
            // Stories play only from level 2 onward.
            yield return StartCoroutine(PlayStorySelect());
        }
    }

    IEnumerator WaitForCloseDialog()
    {
        while (_appDialogs.root.dialogCount > 0 || HomeScreen.dialogCreate == true)
        {
            yield return null;
        }

        if (_appDialogs.root.dialogCount > 0 || HomeScreen.dialogCreate == true)
            yield return StartCoroutine(WaitForCloseDialog());
    }

    IEnumerator WaitForLevelUpEffect()
    {
        // The tagged object is looked up once. If none is active the wait ends at once; otherwise
        // it lasts until Unity reports that object destroyed.
        GameObject _levelUpbox = GameObject.FindGameObjectWithTag("LevelUp");

        while (_levelUpbox)
        {
            yield return null;
        }
    }

    void OnEnable()
    {
        // Each enable re-arms experience gain and clears the level-up flag.
        SetExp = true;
        LevelUpingFlag = false;
    }

    void OnDisable()
    {
        if (_levelUpPop)
        {
            Destroy(_levelUpPop);
        }


        // While RoundCount is 0, disabling realigns the stage number with the hero level.
        if (PlayerPrefs.GetInt("RoundCount") == 0)
            PlayerPrefs.SetInt("StageNumber", LevelUpManager.heroModel.level);
    }
}
