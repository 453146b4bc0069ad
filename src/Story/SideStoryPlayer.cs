/*
 * Sets up one side-story chapter entry and plays its story when clicked. Initialize and
 * InitializeForCollection set the chapter sprite from the index, find each enemy listing this
 * story name, and unlock the entry if that enemy's defeat count meets the threshold chosen by the
 * name's last digit; each registers its own click handler. A click on an unlocked entry starts the
 * download object with this story, waits for DownLoadCenter.Finished and hands the story to the
 * StoryManager on the Story-tagged object. The collection variant also switches to the Story
 * screen first.
 */
using UnityEngine;
using System.Collections;

namespace Story
{
    public class SideStoryPlayer : MonoBehaviour
    {

        private const string SectionSpriteName = "label_chara_stories_chapter_";

        [SerializeField]
        UISprite Section;

        [SerializeField]
        UISprite LockTexture;

        [SerializeField]
        EnemyMetadata[] _enemies;

        [SerializeField]
        DownLoadCenter downLoad;

        [SerializeField]
        UILabel unlockLabel;

        public Story SideStory;

        public GameObject
            unlock;

        public bool Lock;

        StateManager state;

        public string storyName;

        /// <summary>
        /// story defaults to null, but _Name is read at once, so a story must be passed.
        /// </summary>
        public void Initialize(Story story = null, int index = 1)
        {
            Section.spriteName = SectionSpriteName + index;
            SideStory = story;
            storyName = story._Name;


            foreach (EnemyMetadata _meta in _enemies)
            {
                foreach (string s in _meta.StoryName)
                {
                    if (s == storyName)
                    {
                        // The last character of the name is the chapter number: a name ending in 2
                        // uses Unlockcondition[1]. A last character that is not a digit makes
                        // int.Parse throw.
                        int i = int.Parse(storyName.Substring(storyName.Length - 1, 1));

                        // When met, the lock texture is hidden and the SideUnlock flag stored;
                        // break leaves only the loop over this enemy's story names, so later
                        // enemies are still checked.
                        if (Linker.Get<Enemies>().GetDefeatCount(_meta) >= _meta.Unlockcondition[i-1])
                        {
                            LockTexture.gameObject.SetActive(false);
                            Lock = false;
							PlayerPrefs.SetString ("SideUnlock", "SideUnlock");
                            break;
                        }
                        // Below the threshold the label shows the required count followed by 回;
                        // Lock is only changed where some enemy lists this story name.
                        unlockLabel.text = _meta.Unlockcondition[i-1].ToString() + "回";
                        Lock = true;

                    }
                }
            }

            UIEventTrigger myEvent = this.GetComponent<UIEventTrigger>();
            // Clicks call PlaySideStory, which returns at once while Lock is true.
            EventDelegate.Add(myEvent.onClick, PlaySideStory);
        }

        public void PlaySideStory()
        {
            if (Lock == true)
            {
                return;
            }

            downLoad.gameObject.SetActive(true);
            downLoad.story = SideStory;

            StartCoroutine(PlaySideStoryWaitForDownLoad());
        }

        IEnumerator PlaySideStoryWaitForDownLoad()
        {

            yield return StartCoroutine(WaitForDownLoad());

            // sidePlayFlag is set on a new instance created here, not on the component found by
            // PlaySetUp.
            StoryManager storyManager = new StoryManager();

            storyManager.sidePlayFlag = true;
            PlaySetUp();
        }



        /// <summary>
        /// Same unlock check as Initialize; only the click handler it registers differs.
        /// </summary>
        public void InitializeForCollection(Story story = null, int index = 1)
        {
            Section.spriteName = SectionSpriteName + index;
            SideStory = story;
            storyName = story._Name;


            foreach (EnemyMetadata _meta in _enemies)
            {
                foreach (string s in _meta.StoryName)
                {
                    if (s == storyName)
                    {
                        int i = int.Parse(storyName.Substring(storyName.Length - 1, 1));

                        if (Linker.Get<Enemies>().GetDefeatCount(_meta) >= _meta.Unlockcondition[i-1])
                        {
                            LockTexture.gameObject.SetActive(false);
                            Lock = false;
							PlayerPrefs.SetString("SideUnlock", "SideUnlock");
                            break;
                        }
                        unlockLabel.text = _meta.Unlockcondition[i-1].ToString() + "回";
                        Lock = true;

                    }
                }
            }

            UIEventTrigger myEvent = this.GetComponent<UIEventTrigger>();
            EventDelegate.Add(myEvent.onClick, PlaySideStoryForCollection);
        }




        public void PlaySideStoryForCollection()
        {
            if (Lock == true)
            {
                return;
            }

            downLoad.gameObject.SetActive(true);
            downLoad.story = SideStory;

            StartCoroutine(PlaySideStoryForCollectionWaitForDownload());
        }

        IEnumerator PlaySideStoryForCollectionWaitForDownload()
        {

            yield return StartCoroutine(WaitForDownLoad());
            StoryManager storyManager = new StoryManager();
            storyManager.ReturnToSideStory = true;


			// The screen changes to Story before PlaySetUp looks up the StoryManager by the Story
			// tag.
			Linker.Get<ScreenRoot>().ChangeScreen("Story",null);
            PlaySetUp();
        }

        public void PlaySetUp()
        {

            // GotoPlayer receives the story this entry was initialized with.
            GameObject storyManager = GameObject.FindGameObjectWithTag("Story");
            storyManager.GetComponent<StoryManager>().GotoPlayer(SideStory);

        }
        IEnumerator WaitForDownLoad()
        {
            // Checks Finished once per frame; playback waits here until it is true.
            while (!downLoad.Finished)
            {
                yield  return null;
            }


        }

    }

}
