/*
 * Hooks Touch onto Models.willLoad in Awake. When the stored data's version differs from the app's
 * bundle version, Touch deletes the counters named by the two review keys from the raw "count"
 * data, so those settings start over after an update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VersionUpReviewRequestSettingReset : MonoBehaviour
{
    public VersionUpReviewRequestSettingReset()
    {
    }

    void Awake()
    {
        Models.willLoad += Touch;
    }

    /// <summary>
    /// Version upしてたら、リリースノートに基づいてUserDefaultを変更する。
    /// </summary>
    public void Touch(Models models)
    {
        var deviceVersion = models.storage.version;
        var bundleVersion = App.status.bundleVersion;

        var releaseNotesKeys = new List<string> {
            Reviews.NEVER_SHOW_KEY,
            Reviews.JUMP_REVIEW_REWARD,
        };

        if (deviceVersion != bundleVersion)
        {
            //バージョンは上がっている。

            if (models.storage.data.Contains("count") == false)
            {
                // Without saved counters there is nothing to reset.
                return;
            }

            var dic = (models.storage.data["count"] as IDictionary);
            var items = dic["items"] as IList;

            // Walks backwards so RemoveAt does not shift entries still to be checked.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var hash = items[i] as IDictionary;
                var key = hash.GetString("name");

                var found = releaseNotesKeys.Contains(key);
                if (found == false)
                {
                    continue;
                }

                if (UnityEngine.Debug.isDebugBuild)
                {
                    UnityEngine.Debug.Log("Remove Data:" + key);
                }
                items.RemoveAt(i);
            }

            // Writes the edited list and table back into the storage data.
            dic["items"] = items;

            models.storage.data["count"] = dic;
        }
    }
}
