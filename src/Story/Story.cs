using UnityEngine;
using System.Collections.Generic;

namespace Story
{
    /// <summary>
    /// One story as read from Story/Text/Stories: its name, voice rule and lines in order.
    /// </summary>
    public class Story
    {
        public string _Name = string.Empty;
        public bool isSideStory;
        // Main story voices are read from "Audio/Voice/main_0<VoiceIndex>_data/".
        public int VoiceIndex;
        public List<Line> list = new List<Line>();

        /// <summary>
        /// One line: who speaks, the text, the images of each slot ("delete" clears one, empty
        /// keeps it), voice, music and "One" switches for effects.
        /// </summary>
        public class Line
        {
            public string text = string.Empty;
            public string charName = string.Empty;
            public string bg = string.Empty;
            public string left = string.Empty;
            public string center = string.Empty;
            public string right = string.Empty;
            public string playerVoice = string.Empty;
            public string bgm = string.Empty;
            public string bgChange = string.Empty;
            public string grilEffect = string.Empty;
            public string grilEffectType = string.Empty;
            public string jump = string.Empty;
        }
    }
}
