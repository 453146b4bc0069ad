/*
 * After a one-second delay, configures a new story manager for the ending and switches to the
 * Story screen.
 */
using UnityEngine;
using System.Collections;
namespace Story
{
    public class EnddingStoryPlayer : MonoBehaviour
    {
        public void playEnddingStory()
        {
            StartCoroutine("WaitTime");
        }

        IEnumerator WaitTime()
        {
            yield return new WaitForSeconds(1f);
            StoryManager storyManager = new StoryManager();
            var data = new Stories();
            storyManager.isEnddingFlag = true;
            // The ending is the tenth entry of the story list, and isEnddingFlag is set before it
            // is assigned.
            storyManager.enddingStory = data.list[9];
			Linker.Get<ScreenRoot>().ChangeScreen("Story", null);
        }
    }
}
