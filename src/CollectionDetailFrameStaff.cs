/*
 * Fills a staff detail frame from StaffMetadata: rarity stars, the linked enemy's defeat count, a
 * walking animation, the name and the comment. While the staff is locked it hides the name and the
 * SNS button. Three companion staff are force-unlocked once their linked enemy has been defeated
 * at least once. playDamageVoice plays a damage voice from the linked enemy metadata, but only
 * while a damage frame is showing. Initialize must run first; until then _metadata is unset and
 * playDamageVoice does nothing.
 */
using UnityEngine;

public class CollectionDetailFrameStaff : MonoBehaviour
{
	/*****************************************
	 * Publics
	 */
	#region Information

	[Header("Information")]
	public CharacterAnimator animator;
	public UILabel TouchCount;
	public UILabel displayNameLabel;
	public UILabel commentLabel;
	public RarityStars stars;

	public GameObject SnsButton;

	#endregion

	#region Special

	[Header("Special")]
	[HideInInspector]
	public GameObject specialImagePanel;

	#endregion


	/*****************************************
	 * Privates
	 */
	private StaffMetadata _metadata;


	/*****************************************
	 * Private functions
	 */
	void Start()
	{
		// Start runs after the creating screen has set the local position to zero, so this
		// 140-unit vertical offset is the one that takes effect.
		transform.localPosition = new Vector3(0,140,0);
	}
	/*****************************************
	 * Public functions
	 */

	public void Initialize(StaffMetadata metadata)
	{
		_metadata = metadata;
		
		stars.Initialize(_metadata.rare, Constants.Enemy.rarityMax);

		// The count shown is the linked enemy's defeat count, and it also drives the companion
		// unlocks below.
		int defeatCount = Linker.Get<Enemies>().GetDefeatCount(_metadata._enemymeta);
		TouchCount.text = defeatCount.ToString ();
				

		// The display follows this local flag, not the metadata. Each companion branch clears it
		// along with ForceUnlock, so this frame shows the unlock at once.
		bool locked = _metadata.isLocked;

		//companion
		if(_metadata.name == "Lunchroom" && defeatCount > 0 ){
			_metadata.ForceUnlock();
			locked = false;

		}else if(_metadata.name == "Uminoie" && defeatCount > 0 ){
			_metadata.ForceUnlock();
			locked = false;

		}else if(_metadata.name == "Maid" && defeatCount > 0 ){
			_metadata.ForceUnlock();
			locked = false;
		}

		animator.characterMetadata = _metadata;
		AnimationInfo anim = animator.PlayAnimation("Walk", true);
		// The frame is reused when paging, so with no Walk animation the atlas is cleared rather
		// than keeping the previous character's sprite.
		if(anim == null){
			animator.spriteAnimator.Sprite.atlas = null;
		}
		// Locked staff are drawn as a black silhouette in the Stand pose, with the name masked and
		// sharing hidden.
		if (locked) {
			animator.spriteAnimator.Sprite.color = Color.black;
			anim = animator.PlayAnimation("Stand");
			SnsButton.SetActive(false);
			displayNameLabel.text = "？？？"; 
		} else {
			SnsButton.SetActive(true);
			animator.spriteAnimator.Sprite.color = Color.white;
			displayNameLabel.text = metadata.LongName;
		}
		animator.spriteAnimator.Sprite.MakePixelPerfect();
		
		commentLabel.text = metadata.localizedComment;
		// This runs after any forced unlock above.
		_metadata.TryUnlockSpecialImage();
	}
	
	private GameObject CreateSpecialImagePanel()
	{
		string path = "Collection/Special Image Panel";
		var specialImagePanel = Instantiate(Resources.Load<GameObject>(path)) as GameObject;
		Transform specialImagePanelTransform = specialImagePanel.transform;
		specialImagePanelTransform.parent = transform;
		specialImagePanelTransform.localScale = Vector3.one;
		specialImagePanelTransform.localPosition = Vector3.zero;
		return specialImagePanel;
	}
	
	public void ShowUnlockCondition()
	{
		var dialog = Linker.Get<AppDialogs>().root.Show<MessageDialog>("Message Dialog");
		dialog.title = Localization.Get("COLLECTION_SPECIAL_IMAGE_UNLOCK_CONDITION_TITLE");
		dialog.body = _metadata.GetUnlockableCondition();
	}
	public void playDamageVoice(){
		if(  _metadata ){
			// The voice plays only while the current sprite frame is one of the two damage frames.
			if (this.animator.spriteAnimator.Sprite.spriteName == "Damage_0" || this.animator.spriteAnimator.Sprite.spriteName == "Damage_1"  ) {
				
				VoiceMetadata voiceMeta = _metadata._enemymeta.SelectDamageVoice ();
				Debug.LogError ("voice_name " + voiceMeta.name);
				// Each call spawns a new voice object from the Home prefab and plays the clip on
				// its AudioSource.
				GameObject instance = Instantiate (Resources.Load ("Home/Voice Object")) as GameObject;
				AudioSource audioSource = instance.GetComponent<AudioSource> ();
				audioSource.clip = voiceMeta.LoadAudio ();
				audioSource.Play ();
			}
		}
	}
}
