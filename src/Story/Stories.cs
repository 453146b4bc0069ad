using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

namespace Story
{
    /// <summary>
    /// Every story in Story/Text/Stories (a "Stories" array): Story1 to Story11 in order, then the side stories.
    /// </summary>
    public class Stories
    {
        private const string TEXT_PATH = "Story/Text/Stories";

        public readonly List<Story> list;

        public Stories()
        {
            TextAsset textAsset = Resources.Load(TEXT_PATH) as TextAsset;
            var options = new JsonSerializerOptions { IncludeFields = true };
            list = JsonSerializer.Deserialize<Dictionary<string, List<Story>>>(textAsset.text, options)["Stories"];
        }
    }
}
