/*
 * State for the collection detail screen. On enter it reads the selected metadata from the
 * parameters and builds the ordered list of assignable characters of that type. It then
 * instantiates the type-specific detail frame and fills it. Initialize dispatches to the staff,
 * enemy or hero frame component by type and shows or hides the prev and next buttons from the
 * current index. Prev and Next step through the list by re-initializing the same frame. Enabling
 * and disabling swap the collection button layout, and OnExit destroys the frame.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectionDetailScreen : MonoBehaviour, IState
{
	/*****************************************
	 * Publics
	 */

	public GameObject nextButton;
	public GameObject prevButton;
	public bool isStaffCollection;

	[HideInInspector]
	public GameObject frameObject;
	
	
	private List<CharacterMetadata> _metadataList;
	private CharacterMetadata _currentMetadata;

	/// <summary>
	/// Static, so the count survives across screen instances; it rises by one on every Initialize,
	/// including each Prev and Next.
	/// </summary>
	static int interstitialCount = 0;

	/*****************************************
	 * IState functions
	 */

	void OnEnable()
	{
		Linker.Get<CollectionButtonControl>().ReturnSetUp();

	}
	void OnDisable()
	{
		Linker.Get<CollectionButtonControl>().CollectionSetup();
	}
	public void OnEnter(Hashtable parameters)
	{
		CharacterMetadata metadata = parameters["metadata"] as CharacterMetadata;
		// Same filter and order as the grid, though the grid also leaves out order-0 entries.
		_metadataList = Metadatas.SeekAssignables<CharacterMetadata>()
			.Where(md => md.type == metadata.type)
				.OrderBy(md => md.order)
				.ToList();
		
		frameObject = CreateDetailFrame(metadata.type);


				
		// Only the Enemy type uses the restricted paging rule; Staff and any other type page
		// across the whole list.
		if (metadata.type == "Enemy") {
			isStaffCollection = false;
		} else {
			isStaffCollection = true;
		}
		Initialize(frameObject, metadata);
	}
	
	private GameObject CreateDetailFrame(string type)
	{
		string path = "Collection/Detail Frame " + type;
		frameObject = Instantiate(Resources.Load<GameObject>(path)) as GameObject;
		Transform frameTransform = frameObject.transform;
		frameTransform.parent = transform;
		frameTransform.localScale = Vector3.one;
		frameTransform.localPosition = Vector3.zero;
		return frameObject;
	}
	
	private void Initialize(GameObject go, CharacterMetadata metadata)
	{

		interstitialCount++;
		
		GameObject characterFrame = GameObject.FindGameObjectWithTag ("Character Frame");
		characterFrame.GetComponent<CharacterAnimationSwitcher> ().StopPlayDamageAnimation ();
		DebuSNSButtonModifier.currentMetadata = metadata;
		if (metadata.type == "Staff") {
			CollectionDetailFrameStaff frame = go.GetComponent<CollectionDetailFrameStaff> ();
			frame.Initialize(metadata as StaffMetadata);	

		}
		else if (metadata.type == "Enemy") {
			CollectionDetailFrameEnemy frame = go.GetComponent<CollectionDetailFrameEnemy> ();

			frame.Initialize (metadata as EnemyMetadata);	
		} else {
			CollectionDetailFrame frame = go.GetComponent<CollectionDetailFrame>();
			frame.Initialize(metadata as HeroMetadata);
		
			
		}
		
		_currentMetadata = metadata;
		int index = _metadataList.IndexOf(_currentMetadata);

		// Non-staff lists treat index 3 as the floor: Prev shows only from index 4, so index 4
		// shows it and index 3 hides it.
		if (isStaffCollection) {
			prevButton.SetActive (index > 0);
			nextButton.SetActive (index < _metadataList.Count - 1);
		} else {
			prevButton.SetActive (index > 3);
			nextButton.SetActive (index < _metadataList.Count - 1);
		}
	}

	public void Prev()
	{
		int index = _metadataList.IndexOf(_currentMetadata);

		// On a non-staff list this matches the button rule, so stepping back from index 3 is
		// refused.
		if (index == 3 &&  !isStaffCollection) {
			return;
		}

		// Initialize replaces _currentMetadata, so the lines after it use the saved index to reach
		// the new entry.
		Initialize(frameObject, _metadataList[index -1]);
		if (_metadataList [index - 1].type == "Enemy") {
			Linker.Get<Story.SideStoryDialogControl> ().MetadataSet ();

		}
		DebuSNSButtonModifier.currentMetadata = _metadataList [index - 1];
	}
	
	public void Next()
	{
		int index = _metadataList.IndexOf(_currentMetadata);
		// The next button is hidden at the last index; here the shared frame is re-initialized
		// with the following entry.
		Initialize(frameObject, _metadataList[index +1]);
		if (_metadataList [index + 1].type == "Enemy") {
			Linker.Get<Story.SideStoryDialogControl> ().MetadataSet ();
			
		}
		
		DebuSNSButtonModifier.currentMetadata = _metadataList [index + 1];

	}

	public void OnExit()
	{
		// Only the frame is destroyed; the list and current metadata stay until the next OnEnter
		// rebuilds them.
		Destroy(frameObject);
	}

	public void ScreenBack() {
		var screenRoot = Linker.Get<ScreenRoot>();
		screenRoot.ChangeScreen("Collection");
	}
}
