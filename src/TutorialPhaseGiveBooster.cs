/*
 * Phase 40: locks all reporters and sets the enemy booster count to 0. After one second it shows a
 * dialog, and closing it shows the arrow and unlocks only the reporter named Treasure Chest Body
 * Sprite. Update moves the tutorial on once the count is exactly 1.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// ブースターくれてやんよ
/// </summary>
public class TutorialPhaseGiveBooster : MonoBehaviour, IState, ITutorialPhase
{
	private CountModel.Item _enemyBooster;
	
	public int id { get { return 40; } }
	private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }
	
	public void OnEnter(Hashtable parameters)
	{
		Linker.Get<ScreenRoot>().TryChangeScreen("Home", null);
		this.SetLockButtons(true);

		if(Linker.Get<FieldItems>().GetTreasureChestCount() > 0)
		{

		}
		else
		{
			var homeScreen = Linker.Get<HomeScreen>();
			var shooter = homeScreen.autoFieldItemShooter;
		}
		
		
		_enemyBooster = Linker.Get<Inventory>().enemyBooster;
		_enemyBooster.Set(0);
		
		StartCoroutine("ShowTouchTreasureDialog");
	}
	
	IEnumerator ShowTouchTreasureDialog()
	{
		yield return new WaitForSeconds(1.0f);
		
		var dialog = Linker.Get<AppDialogs>().root.Show<MessageDialog>("Message Dialog");
		dialog.title = Localization.Get("Tutorial");
		dialog.body = Localization.Get("TUTORIAL_TOUCH_TREASURE");
		dialog.onClose += this.StartTouchTreasure;
	}

	private void StartTouchTreasure()
	{
		Linker.Get<TutorialArrow>().Show();

		// Touch Reporterを解放する。
		var button = TouchReporter.list.First (r => r.name == "Treasure Chest Body Sprite");
		// Unlocking with this as the key undoes the lock SetLockButtons placed on that reporter
		// for this phase, while the others stay locked. First throws if no listed reporter has
		// that name.
		button.locker.Unlock (this);
	}

	private void OnOpening()
	{
		Linker.Get<TutorialArrow>().Hide();
	}
	
	private void Update()
	{
		// Checked every frame, and only a count of exactly 1 moves the tutorial on.
		if(_enemyBooster.count == 1)
			OnNext();
	}
	
	public void OnExit()
	{
		this.SetLockButtons(false);
	}

	private void OnNext()
	{
		this.tutorialManager.GoNext();
	}

	private void SetLockButtons(bool yes)
	{
		foreach (var button in TouchReporter.list) {
			if (yes)
				button.locker.Lock (this);
			else
				button.locker.Unlock (this);
		}
	}
}
