/*
 * Reacts to each state change of the StateManager on this object. It tracks the view, refreshes
 * the menu, counts screen changes and unloads unused assets. While the Home screen is active,
 * OnLogoutField is hooked to Models.willSave, so every save stamps the field logout time. Leaving
 * Home stamps the time, saves and unhooks it. Entering Home also feeds the interstitial ad
 * counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChangeScreenEventRegister : MonoBehaviour
{
	private int _screenChangeCountForInterstitial;
	private CountModel _countModel;
	int adCounter;
	bool OnceCheck = true;
	private CountModel.Item _interstitialCountItem
	{
		get
		{
			// Looked up on each access, so _countModel from Start must be set before any state
			// change arrives.
			return _countModel.Select("ads/interstitial_count");
		}
	}

	void Start()
	{
		GetComponent<StateManager>().stateChanged += OnStateChanged;
		_countModel = Models.Get<CountModel>();
	}

	void OnStateChanged(object sender, StateChangedEventArgs a)
	{
		Linker.Get<PlayerTracker>().TrackView(a.to);

		if (a.to == "Home")
		{
			Models.willSave += OnLogoutField;

			showInterstitial();
		}

		if (a.from == "Home")
		{
			ApplyLogoutTime();
			Models.Save();
			Models.willSave -= OnLogoutField;
		}

		var screenMenu = Linker.Get<ScreenMenu>();
		if (screenMenu) screenMenu.UpdateMenu();

		// Moves between Collection and its detail, and entering Story, are not counted. Every
		// other change raises the count, which wraps to 0 on reaching the threshold.
		if (a.from == "Collection Detail" && a.to == "Collection") { }
		else if (a.from == "Collection" && a.to == "Collection Detail") { }
		else if (a.to == "Story") {}
		else
		{
			_interstitialCountItem.Up(1);
			if (_interstitialCountItem.count >= Constants.Ads.showChangeScreenInterstitialCountPer)
			{
				_interstitialCountItem.Set(0);
			}
		}
		StartCoroutine("deleteAssets");
	}
	System.Collections.IEnumerator deleteAssets()
	{
		Resources.UnloadUnusedAssets();
		yield return null;
	}

	private void ApplyLogoutTime()
	{
		fieldWaveModel.logoutFieldTime = DateTime.UtcNow;
	}

	private void OnLogoutField(Models models)
	{
		ApplyLogoutTime();
	}

	private FieldWaveModel _fieldWaveModel;
	private FieldWaveModel fieldWaveModel
	{
		get
		{
			// Fetched on first use and cached.
			if (_fieldWaveModel == null) _fieldWaveModel = Models.Get<FieldWaveModel>();
			return _fieldWaveModel;
		}
	}

	void showInterstitial()
	{
		Linker.Get<AdvertisementControl>().getCount += 5;//シーン遷移ごとに5回加算
		// The first Home visit only adds to the counter and never shows an ad.
		if(OnceCheck)
		{
			OnceCheck = false;
			return;
		}
		if(PlayerPrefs.GetString("LevelUpStoryEnd") == "true")
		{
			PlayerPrefs.SetString("LevelUpStoryEnd", "false");
			return;
		}
		// Below hero level 3 adCounter keeps its last value. At 5 per visit, five counted visits
		// reach 25, which resets the counter and shows an ad.
		if(LevelUpManager.heroModel.level >= 3)
		{
			adCounter = Linker.Get<AdvertisementControl>().getCount;
		}
		if(adCounter >= 25)
		{
			Linker.Get<AdvertisementControl>().getCount = 0;
			Linker.Get<AdvertisementControl>().ShowInterstitial();
		}
	}

}
