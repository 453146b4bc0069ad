/*
 * Drives the side-story and wallpaper buttons of an enemy's collection detail frame. MetadataSet
 * reads the enemy metadata from the Detail Frame Enemy object and unlocks both buttons once that
 * enemy has been defeated at least once. CreateSideStoryMenuItem refreshes that state, creates the
 * menu item prefab once under this object, and asks its StoryMenuItem for the dialog to show.
 * Start must run first, since it loads the prefab and finds the frame.
 */
using UnityEngine;

using Story;

namespace Story
{
public class SideStoryDialogControl : MonoBehaviour {

	[SerializeField]
	private GameObject sideStoryMenu;

	[SerializeField]
	private UISprite sideStoryButton;  //SideStory可以撥放否的判斷依據

	[SerializeField]
	private UISprite downLoadButton;

	public bool isUnlock;

	private GameObject sideStoryMenuObj;

	private GameObject storyObj;	//生成的敵人對話story

	private Stories data;

    private GameObject ParentObject;

    public EnemyMetadata enemyMeta;
  

	void Start () {
		data = new Stories ();
       sideStoryMenu = Resources.Load("Story/SideStoryMenuItem") as GameObject;    
        ParentObject = GameObject.FindGameObjectWithTag("Detail Frame Enemy");

        MetadataSet();
	}

    public void MetadataSet()
    {
        // Reading the metadata on every call follows whichever enemy the detail frame currently
        // holds.
        enemyMeta = ParentObject.GetComponent<CollectionDetailFrameEnemy>()._metadata;


        // A defeat count of 1 or more unlocks; 0 keeps the locked sprites and isUnlock false.
        if (Linker.Get<Enemies>().GetDefeatCount(enemyMeta) >= 1)
        {
            sideStoryButton.spriteName = "btn_chara_story";
            downLoadButton.spriteName = "btn_download_wallpaper";
            isUnlock = true;

        }
        else
        {
            sideStoryButton.spriteName = "btn_chara_stories_locked";
            downLoadButton.spriteName = "btn_download_wallpaper_locked";
            isUnlock = false;
        }
    }

	public void CreateSideStoryMenuItem(){
        MetadataSet();
		if(isUnlock == false){
			return;
		}
        
		if(sideStoryMenuObj != null){
			CreateSideStoryDialog();
			return;
		}
		// The menu item is scaled to zero, so it stays invisible while it supplies the dialog.
		sideStoryMenuObj = Instantiate(sideStoryMenu) as GameObject;
		sideStoryMenuObj.transform.parent = this.transform;
		sideStoryMenuObj.transform.localPosition = Vector3.zero;
		sideStoryMenuObj.transform.localScale = Vector3.zero;

		CreateSideStoryDialog();

	}

	/// <summary>
	/// Needs sideStoryMenuObj to exist, which CreateSideStoryMenuItem makes sure of before calling.
	/// </summary>
	public void CreateSideStoryDialog(){
        Debug.LogError("enmeyMeta_name_ " + enemyMeta.name);

        
        GameObject dialog = sideStoryMenuObj.GetComponent<StoryMenuItem>().GetSelectDialog(enemyMeta);
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one * 3.3f;

		
	}
		

}
}
