/*
 * Shows the side-story confirm dialog on the home screen once a story name has been set, and
 * starts that story when the player confirms. CheckSideStoryName waits for the new-enemy dialog to
 * close before building a single dialog instance. SelectPlay, wired by PlayStart, finds the named
 * story, activates the download object, waits for DownLoadCenter to finish and then switches to
 * the Story screen. SideStoryName and CharacterName are shared state set from outside and cleared
 * in Start, OnDisable and by PlayStart.DontPlay.
 */
using UnityEngine;
using System.Collections;

public class HomeDialogControl : MonoBehaviour {

    [SerializeField]
    private GameObject downLoad;

    public GameObject sideStoryDialog;  //初始產生dialog用

    public string SideStoryName;    //暫存可開啟的sidestroy名稱用

    public string CharacterName;    //暫存角色名稱

    public EnemyMetadata[] shareMeta;   //各敵人的metadata 用來傳給share用

    GameObject storyDialogClone;    //instance後的dialog

    AppDialogs appDialogs;

	void Start () {
        sideStoryDialog = Resources.Load("Dialogs/SideStory Confirm Dialog") as GameObject;
        // A story name has to be written after Start runs for a dialog to appear.
        SideStoryName = null;
        appDialogs = Linker.Get<AppDialogs>();
        ShareMetaSelect();

	}

    public void CheckSideStoryName()
    {
        // Null means no story was unlocked, so neither the SideUnlock flag nor a dialog is
        // created.
        if (SideStoryName == null)
        {
            return;
        }

		//完成新的qurest訊息，插入撥放sidestroydialog時也將SideUnlock設置不為空
		//於切場景時，對qurestboard做檢查。
		if (PlayerPrefs.GetString("SideUnlock") == string.Empty) {
			PlayerPrefs.SetString("SideUnlock", "SideUnlock");
		}
        StartCoroutine("CreateSideStoryDialog");
    }

	IEnumerator CreateSideStoryDialog () {

		yield return StartCoroutine ("WaitForDialogZero");

		// The static flag is true only while the dialog is being built and goes back to false
		// before the coroutine ends.
		HomeScreen.dialogCreate = true;

        // Only one dialog instance exists at a time; a call while it is alive sets no new label
        // text.
        if(storyDialogClone == null){
            storyDialogClone = Instantiate(sideStoryDialog) as GameObject;
            // Parenting under the AppDialog object with depth 10002 places it in the dialog layer,
            // and scale is reset to one after reparenting.
            storyDialogClone.transform.parent = GameObject.FindGameObjectWithTag ("AppDialog").transform;
            storyDialogClone.GetComponent<UIPanel>().depth = 10002;
            storyDialogClone.transform.localScale = Vector3.one;
            GameObject name = GameObject.FindGameObjectWithTag("sideStroyGrilName");
            name.GetComponent<UILabel>().text = CharacterName;
        }
        HomeScreen.dialogCreate = false;
		yield break;

	}

	IEnumerator WaitForDialogZero () {
		// Polls once per frame while a dialog named Discover New Enemy Dialog is found under the
		// dialog root.
		while (appDialogs.root.Get("Discover New Enemy Dialog")) {
			yield return null;
		}
	}

    public void SelectPlay()    //由PlayStart觸發
    {
        StartCoroutine(SelectPlayForDownLoad());
    }

    /// <summary>
    /// Only the first story whose name equals SideStoryName is handed to DownLoadCenter; the
    /// StoryManager fields are set on a new instance created here.
    /// </summary>
    IEnumerator SelectPlayForDownLoad()
    {
        Story.Stories data = new Story.Stories();

        foreach (Story.Story _story in data.list)
        {
            if (_story._Name == SideStoryName)
            {
                downLoad.SetActive(true);
                downLoad.GetComponent<DownLoadCenter>().enabled = true;
                downLoad.GetComponent<DownLoadCenter>().story = _story;
                Story.StoryManager storyManager = new Story.StoryManager();
                storyManager.PlayForHome = true;

                storyManager.StoryForHome = _story;

                Debug.Log("home home");
                break;
            }
        }

        // The dialog is destroyed and the screen changes only after DownLoadCenter reports
        // Finished.
        yield return StartCoroutine(WaitForDownLoad());

        Destroy(storyDialogClone);

        Linker.Get<ScreenRoot>().ChangeScreen("Story",null);
    }

    IEnumerator WaitForDownLoad()
    {
        while (!downLoad.GetComponent<DownLoadCenter>().Finished)
        {
            yield return null;
        }
    }

    void OnDisable()
    {
        // Leaving the screen drops any pending story name.
        SideStoryName = null;
    }

    void ShareMetaSelect()  //選擇依story的地區作區分share用的敵人
    {
        int StageNum = 0;

        StageNum = PlayerPrefs.GetInt("StageNumber");

        // StageNumber is read as 1-based: stage 1 uses shareMeta[0], so shareMeta needs one entry
        // per stage.
        DebuSNSButtonModifier.currentMetadata = shareMeta[StageNum-1];
    }
}
