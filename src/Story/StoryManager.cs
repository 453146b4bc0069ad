using UnityEngine;
using System;
using System.Collections;
using System.Linq;

namespace Story
{
    /// <summary>
    /// The "Story" screen: on entering it plays the story its flags name through the child
    /// StoryPlayer, and when that finishes goes back to Home, or to the enemy's detail screen for a
    /// side story opened from the collection. The flags are set on throw-away instances, so they
    /// are kept in static fields.
    /// </summary>
    public class StoryManager : MonoBehaviour, IState
    {
        private static bool homeReturnFlag;
        private static Story levelUpStoryBox;
        private static bool playForHome;
        private static Story storyForHome;
        private static bool sideFlag;
        private static bool returnToSideStory;
        private static bool tutorialFirstStory;
        private static bool enddingFlag;
        private static Story enddingStoryBox;

        // レベルアップ時のストーリー
        public bool HomeReturnFlag { get { return homeReturnFlag; } set { homeReturnFlag = value; } }
        public Story LevelUpStoryBox { get { return levelUpStoryBox; } set { levelUpStoryBox = value; } }
        // ホームから開くサイドストーリー
        public bool PlayForHome { get { return playForHome; } set { playForHome = value; } }
        public Story StoryForHome { get { return storyForHome; } set { storyForHome = value; } }
        // GotoPlayer で再生するサイドストーリー
        public bool sidePlayFlag { get { return sideFlag; } set { sideFlag = value; } }
        public bool ReturnToSideStory { get { return returnToSideStory; } set { returnToSideStory = value; } }
        // チュートリアルの一話
        public bool TutorialFirstStory { get { return tutorialFirstStory; } set { tutorialFirstStory = value; } }
        // エンディング
        public bool isEnddingFlag { get { return enddingFlag; } set { enddingFlag = value; } }
        public Story enddingStory { get { return enddingStoryBox; } set { enddingStoryBox = value; } }

        private Story playing;

        private StoryPlayer player { get { return GetComponentInChildren<StoryPlayer>(); } }

        public void OnEnter(Hashtable parameters)
        {
            player.Finished += OnFinished;

            // With sidePlayFlag or ReturnToSideStory nothing is picked; the side story arrives
            // through GotoPlayer.
            if (isEnddingFlag)
            {
                GotoPlayer(enddingStory);
            }
            else if (TutorialFirstStory)
            {
                GotoPlayer(new Stories().list[0]);
            }
            else if (HomeReturnFlag)
            {
                GotoPlayer(LevelUpStoryBox);
            }
            else if (PlayForHome)
            {
                GotoPlayer(StoryForHome);
            }
        }

        public void OnExit()
        {
            player.Finished -= OnFinished;
        }

        public void GotoPlayer(Story story)
        {
            playing = story;
            player.Play(story);
        }

        private void OnFinished(object sender, EventArgs e)
        {
            bool toSideStory = ReturnToSideStory;
            homeReturnFlag = playForHome = sideFlag = returnToSideStory = tutorialFirstStory = enddingFlag = false;
            levelUpStoryBox = storyForHome = enddingStoryBox = null;

            if (toSideStory)
            {
                EnemyMetadata metadata = Metadatas.SeekAssignables<EnemyMetadata>()
                    .First(m => m.StoryName.Contains(playing._Name));
                Linker.Get<ScreenRoot>().ChangeScreen("Collection Detail", new Hashtable { { "metadata", metadata } });
            }
            else
            {
                Linker.Get<ScreenRoot>().ChangeScreen("Home");
            }
        }
    }
}
