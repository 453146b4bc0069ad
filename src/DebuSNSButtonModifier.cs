/*
 * Fills in an SNSButton's image and message when a post starts, and handles what follows the post.
 * Start subscribes three handlers to the button's events. OnPosting disables the button's collider
 * and builds the content from the static currentMetadata according to shareType. On success or
 * failure the collider is re-enabled. On success, when parentGameObject is set, the CologneOn
 * coroutine also shows the dialog prefab and adds one to the inventory's enemyBooster.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class DebuSNSButtonModifier : MonoBehaviour
{
	//起動するプリハブ
	[SerializeField] GameObject dialog;
	//スクロールする部分
	[SerializeField] GameObject parentGameObject;
	/// <summary>
	/// Static, so every instance shares it; it must be assigned before a post starts because
	/// OnPosting reads it without a null check.
	/// </summary>
	public static CharacterMetadata currentMetadata;
	
	public ShareType shareType;
	
	public enum ShareType
	{
		CollectionDetail,
		DiscoverEnemy,
		CollectionStaff,
	}

	public SNSButton snsButton;
	
	private void Start()
	{
		// Falls back to the SNSButton on the same GameObject when none was assigned in the
		// inspector.
		if( snsButton == null )
		{
			snsButton = this.GetComponent<SNSButton>();
		}

		snsButton.onPosting += OnPosting;

		snsButton.OnPostSucceded += OnPostSucceded;
		snsButton.OnPostFailed += OnPostFailed;
	}

	private void OnDestroy()
	{
	}

	private void OnPosting( object sender, EventArgs args )
	{
		// The collider stays off until OnPostSucceded or OnPostFailed turns it back on, so the
		// button cannot start a second post while one is running.
		snsButton.collider.enabled = false;

		if( shareType == ShareType.CollectionDetail )
		{
				snsButton.texture = SNSCharacterImageLoader.LoadCharacterImage(currentMetadata);
				// PlayerPrefs.GetInt returns 0 when the "StageNumber" key has never been saved.
				int lastStageNumber = PlayerPrefs.GetInt("StageNumber");
				snsButton.message = Linker.Get<SocialNetworks>().MakeCharacterDetailShareMessage( currentMetadata, lastStageNumber );

		}
		else if( shareType == ShareType.DiscoverEnemy )
		{
				snsButton.texture = SNSCharacterImageLoader.LoadDiscoverEnemyImage(currentMetadata);
                // The as cast gives null when currentMetadata is not an EnemyMetadata.
                snsButton.message = Linker.Get<SocialNetworks>().MakeDiscoverEnemyShareMessage(currentMetadata as EnemyMetadata);
		}
		else if( shareType == ShareType.CollectionStaff ){

			snsButton.texture = SNSCharacterImageLoader.LoadCharacterImage( currentMetadata );
            // Staff entries pass a fixed stage number of 0 instead of the saved one.
            snsButton.message = Linker.Get<SocialNetworks>().MakeCharacterDetailShareMessage( currentMetadata, 0 );
        }
	}

	private void OnPostSucceded()
	{
		// The dialog and booster reward only happen when a scroll panel was assigned;
		// OneCologneGive also returns early without a dialog prefab.
		if(parentGameObject != null)
		{
			OneCologneGive();
		}
		snsButton.collider.enabled = true;
	}

	private void OnPostFailed()
	{
		snsButton.collider.enabled = true;
	}

	void OneCologneGive()
	{
		if(dialog == null)
		{
			return;
		}
		StartCoroutine(CologneOn());
	}
	
	//コロンをあげるダイアログの呼び出し
	IEnumerator CologneOn()
	{
		// Polls once per frame until the dialog root holds at most one dialog, so this dialog is
		// not stacked on top of others.
		while(Linker.Get<AppDialogs>().root.dialogCount > 1)
		{
			yield return null;
		}
		HomeScreen.dialogCreate = true;
		// Hides the scrolling panel through its alpha and leaves it active.
		parentGameObject.GetComponent<UIPanel>().alpha = 0f;
		GameObject dialog_box = Instantiate(dialog) as GameObject;
		dialog_box.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
		dialog_box.transform.localPosition = Vector3.zero;
		dialog_box.transform.localScale = Vector3.one;
		dialog_box.GetComponent<UIPanel>().depth = 100002;
		
		// The booster is added in the same frame the dialog is created, not when the dialog is
		// closed.
		Linker.Get<Inventory>().enemyBooster.Up(1);
		HomeScreen.dialogCreate = false;
	}
}
