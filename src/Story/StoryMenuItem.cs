using UnityEngine;

namespace Story
{
    /// <summary>
    /// Builds the chapter list of one enemy's side stories: a dialog beside this item with one
    /// SideStoryPlayer per name in the enemy's StoryName, in order, laid out by the dialog's grid.
    /// </summary>
    public class StoryMenuItem : MonoBehaviour
    {
        // ダイアログ (UIGrid を含む)
        public GameObject selectDialog;
        // 章ボタン
        public SideStoryPlayer chapterItem;

        private GameObject dialog;

        public GameObject GetSelectDialog(EnemyMetadata metadata)
        {
            // The dialog goes beside this item, which its caller keeps at scale zero.
            if (dialog)
            {
                Destroy(dialog);
            }
            dialog = Instantiate(selectDialog) as GameObject;
            dialog.transform.parent = transform.parent;
            UIGrid grid = dialog.GetComponentInChildren<UIGrid>();

            Stories data = new Stories();
            for (int i = 0; i < metadata.StoryName.Length; i++)
            {
                Story story = data.list.Find(s => s._Name == metadata.StoryName[i]);
                SideStoryPlayer item = Instantiate(chapterItem) as SideStoryPlayer;
                item.transform.parent = grid.transform;
                item.transform.localScale = Vector3.one;
                item.InitializeForCollection(story, i + 1);
            }
            grid.Reposition();
            return dialog;
        }
    }
}
