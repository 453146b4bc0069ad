/*
 * Phase 30: locks every reporter, picks a dish holder to point at, and after one second shows an
 * intro dialog. Closing that dialog shows the arrow at the holder and re-enables the home toucher.
 * Update then waits until the holder is empty and no dialog is open, shows a second dialog, and
 * closing it calls GoNext.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// お皿を食べよう
/// </summary>
public class TutorialPhaseEatDish : MonoBehaviour, IState, ITutorialPhase
{
	private HomeFieldManager _fieldManager;
	private TutorialArrow _tutorialArrow;
	private GameObject _dialog;
	private DishHolder _targetHolder;
	/// <summary>
	/// Stays false until the intro dialog closes, so the Update check cannot fire before the arrow
	/// is shown.
	/// </summary>
	private bool _eatStarted;

	public int id { get { return 30; } }
	private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }
	
	void Awake()
	{
		_tutorialArrow = Linker.Get<TutorialArrow>();
	}

	public void OnEnter(Hashtable parameters)
	{
		Linker.Get<ScreenRoot>().TryChangeScreen("Home", null);
		this.SetLockButtons(true);
	}

	private IEnumerator Start()
	{
		yield return null;

		_fieldManager = Linker.Get<HomeFieldManager> ();

		// Targets the first holder with a dish. The fallback empty holder already has a null dish,
		// so once the intro dialog closes the finish check fires without any eating.
		_targetHolder = _fieldManager.field.dishTable.dishHolders.FirstOrDefault (holder => holder.dish != null);

		if(_targetHolder == null)
		{
			_targetHolder = _fieldManager.field.dishTable.SelectEmptyDishHolder();
		}

		LaurelButton toucher = Linker.Get<HomeScreen>().toucher;
		toucher.enabled = false;

		StartCoroutine("ShowEatDialog");
	}

	private IEnumerator ShowEatDialog()
	{
		yield return new WaitForSeconds(1.0f);

		var dialog = Linker.Get<AppDialogs>().root.Show<MessageDialog>("Message Dialog");
		dialog.title = Localization.Get("Tutorial");
		dialog.body = Localization.Get("Tutorial Eat Dish");
		dialog.onClose += this.EatStart;
		_dialog = dialog.gameObject;
	}
	
	private void EatStart()
	{
		_eatStarted = true;
		_tutorialArrow.Show();
		_tutorialArrow.SetPosition(_targetHolder.transform.position);

		LaurelButton toucher = Linker.Get<HomeScreen>().toucher;
		toucher.enabled = true;
	}

	/// <summary>
	/// Only the reporter locks and the arrow are undone here, because EatStart has already turned
	/// the toucher back on.
	/// </summary>
	public void OnExit()
	{
		this.SetLockButtons(false);
		_tutorialArrow.Hide();
	}

	private void Update()
	{
		//もし目的の場所にお皿がなくなったら、次に行く。
		//今は、餌やりを行ったら一個目でも次に行く仕様になってる。
		if(_eatStarted
		   && _targetHolder != null 
		   && _targetHolder.dish == null
		   && _dialog == null)
		{
			// Setting _dialog below keeps the condition false on later frames while this dialog's
			// object exists. Unity's == treats a destroyed object as null.
			_tutorialArrow.Hide();

			var dialog = Linker.Get<AppDialogs>().root.Show<MessageDialog>("Message Dialog");
			dialog.title = Localization.Get("Tutorial");
			dialog.body = Localization.Get("TUTORIAL_EAT_DESCRIPTION");
            dialog.onClose += this.OnNext;
			_dialog = dialog.gameObject;
		}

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
