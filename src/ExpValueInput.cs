/*
 * Gives a defeated enemy's experience to the top bar's ExpControlCenter and starts its bar
 * animation, and checks whether the enemy's defeat count has reached a side-story threshold. Start
 * caches the TopBar object that addExpValue reads, so addExpValue must run after Start.
 * CheckUnlockCount writes the first newly reached story name into PlayerPrefs and into the HomeTop
 * HomeDialogControl, whose CheckSideStoryName later reads it.
 */
using UnityEngine;

public class ExpValueInput : MonoBehaviour {

	public GameObject obj;

    public CharacterAnimator enemy;

	void Start () {
		obj = GameObject.FindGameObjectWithTag("TopBar");

        SetMetaData();

	}



	public void addExpValue () {
		Enemy parentEnemy = GetComponentInParent<Enemy>();

		ExpControlCenter expControlCenter = obj.GetComponent<ExpControlCenter>();
		//從當前敵人metadata得到經驗值
		expControlCenter.exp = parentEnemy.metadata.Exp;
		//執行經驗值演出
		expControlCenter.expBarAnimation();
		// Only this component is destroyed, not the enemy object it sits under.
		Destroy(this);
	}

    /// <summary>
    /// Returns the metadata only for Enemy-type characters other than the three listed names, and
    /// only if it casts to EnemyMetadata; otherwise null, which CheckUnlockCount treats as nothing
    /// to check.
    /// </summary>
    public EnemyMetadata SetMetaData()
    {
        if (enemy.characterMetadata.type == "Enemy" && 
            enemy.characterMetadata.name != "Potechi" && enemy.characterMetadata.name != "Sport" && enemy.characterMetadata.name != "Overdress" )
        {
            return enemy.characterMetadata as EnemyMetadata;
        }
        return null;
    }


    public void CheckUnlockCount(EnemyMetadata meta) {

        if (meta == null || meta.GrilType == 2)
        {
            return;
        }

        GameObject homeTop = GameObject.FindGameObjectWithTag("HomeTop");

        // Unlockcondition and StoryName share the index, so StoryName needs at least as many
        // entries. A reached threshold whose key is already set is passed over, and the first
        // unset one is recorded and ends the loop. Example: conditions {1,5}, defeat count 3,
        // first story already stored: i=0 is skipped, and i=1 fails and clears both names.
        for (int i = 0; i < meta.Unlockcondition.Length; i++)
        {

            if (Linker.Get<Enemies>().GetDefeatCount(meta) >= meta.Unlockcondition[i])
            {
                // An empty string from PlayerPrefs means the story key was never stored, so each
                // story is announced once.
                if (PlayerPrefs.GetString(meta.StoryName[i]) == string.Empty)
                {
                    PlayerPrefs.SetString(meta.StoryName[i], meta.StoryName[i]);
                    homeTop.GetComponent<HomeDialogControl>().SideStoryName = meta.StoryName[i];

                    homeTop.GetComponent<HomeDialogControl>().CharacterName = meta.griName_moji;
                    break;
                }
            }
            else
            { //unlock條件未達
                Debug.LogWarning("false___ " + Linker.Get<HomeDialogControl>().SideStoryName);
                homeTop.GetComponent<HomeDialogControl>().SideStoryName = null;
                homeTop.GetComponent<HomeDialogControl>().CharacterName = null;
            }
        }
            
    }



}
