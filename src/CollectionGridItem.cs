/*
 * One collection grid cell. It shows the character's image and name, or a black silhouette and ???
 * when locked, and opens the detail screen with its metadata when selected. Three companion staff
 * are force-unlocked once a specific enemy has been defeated. A PlayerPrefs flag keyed by id and
 * order marks characters shown while locked. When such a character is later unlocked a new badge
 * is added, and selecting the cell clears the flag and removes the badge.
 */
using System.Collections;
using UnityEngine;

public class CollectionGridItem : MonoBehaviour
{
	/*****************************************
	 * Publics
	 */
	private  const  string  newObjectPath = "Shop/new" ;	
	public UILabel idLabel;
	public UITexture characterImage;

	private CharacterMetadata metadata;

	EnemyMetadata _enemydata;
	/*****************************************
	 * Privates
	 */
	private ScreenRoot _screenRoot;
	private GameObject newObj;
	/// <summary>
	/// Resource folder for the enemy metadata used by the companion unlocks below.
	/// </summary>
	string path = "Metadatas/Enemy Metadatas/";
	
	/*****************************************
	 * Private functions
	 */
	private ScreenRoot screenRoot { get {
			if (_screenRoot == null) {
				_screenRoot = GetComponentInParent<ScreenRoot>();
			}
			return _screenRoot;
		}
	}
	
	/*****************************************
	 * Public functions
	 */
	public void Initialize(CharacterMetadata metadata)
	{
		this.metadata = metadata;
		
		bool locked = metadata.isLocked;

		
		characterImage.mainTexture = SNSCharacterImageLoader.LoadCharacterImageForCollection(metadata);
		characterImage.MakePixelPerfect();

	
		//companion
		if (metadata.name == "Maid") {
			_enemydata = Resources.Load (path + "Sport") as EnemyMetadata;
			if (Linker.Get<Enemies> ().GetDefeatCount (_enemydata) > 0) {
				locked = false;
				metadata.ForceUnlock ();
			}
		} else if (metadata.name == "Uminoie") {
			_enemydata = Resources.Load (path + "Overdress") as EnemyMetadata;
			if (Linker.Get<Enemies> ().GetDefeatCount (_enemydata) > 0) {
				locked = false;
				metadata.ForceUnlock ();
			}
			
		} else if (metadata.name == "Lunchroom") {
			_enemydata = Resources.Load (path + "Potechi") as EnemyMetadata;
			if (Linker.Get<Enemies> ().GetDefeatCount (_enemydata) > 0) {
				locked = false;
				metadata.ForceUnlock ();
			}
		}

		if (locked) {
			// Every display while locked sets the flag, so an entry shown locked at least once
			// gets the badge after it is unlocked.
			PlayerPrefs.SetString ("CreateOnce"+metadata.id+metadata.order.ToString(),"true");

			
			idLabel.text = "???";
			characterImage.color = Color.black;
		} else {
			if (PlayerPrefs.GetString ("CreateOnce"+metadata.id+metadata.order.ToString()) == "true") {
				newObj = Instantiate (Resources.Load(newObjectPath)) as GameObject;			
				newObj.transform.parent = this.gameObject.transform;

				newObj.transform.localScale = Vector3.one;
				newObj.transform.localPosition = new Vector3 (-92.3f, 188.4f, 0f);
			}
			// Staff show their display name; other types show their short name.
			idLabel.text = metadata is StaffMetadata ? metadata.localizedDisplayName : metadata.localizedShortName;
			characterImage.color = Color.white;
		}
	}
	
	public void OnSelect()
	{
		if (newObj && newObj.activeSelf) {

			PlayerPrefs.SetString ("CreateOnce" + metadata.id + metadata.order.ToString (), "false");
			Destroy (newObj);
		}
		screenRoot.ChangeScreen("Collection Detail", new Hashtable {
			{ "metadata", metadata }
		});
	}
}
