using UnityEngine;
using System;

namespace Story
{
    /// <summary>
    /// Effect shown in a story; StoryPlayer listens to Finished.
    /// </summary>
    public class StoryEffect : MonoBehaviour
    {
        public event EventHandler Finished;
    }
}
