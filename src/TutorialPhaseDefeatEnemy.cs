/*
 * Phase 20: shows Home, locks every listed reporter and fills the field with Enemy Potechi. After
 * one second it re-enables the home toucher and calls Complete, which jumps to id 10000 and passes
 * over phases 30 to 50.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using BoardStory;

/// <summary>
/// 最初の敵を倒してね
/// </summary>
public class TutorialPhaseDefeatEnemy : MonoBehaviour, IState, ITutorialPhase
{
	private EnemyManager _enemyManager;
	private TutorialArrow _tutorialArrow;
	private Enemy _enemy;

    public int id { get { return 20; } }
    private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }

    private void Awake()
    {
		_tutorialArrow = Linker.Get<TutorialArrow>();
    }

    public void OnEnter(Hashtable parameters)
    {
        Linker.Get<ScreenRoot>().TryChangeScreen("Home", null);
		this.SetLockButtons(true);

		_enemyManager = Linker.Get<EnemyManager> ();
		var male = Metadatas.GetMetadatas<EnemyMetadata> ().First (data => data.id == "Enemy Potechi");

		//画面上に１０体の敵を表示するまで追加
		for(int i=0;i<Constants.Enemy.maxPerWave;i++)
		{
			// The loop runs at most maxPerWave times and stops once the count reaches maxPerWave.
			// With a maximum of 10 and 4 enemies present, it adds 6. _enemy ends as the last one
			// added.
			if(_enemyManager.enemies.Count >= Constants.Enemy.maxPerWave)
				break;

			_enemy = _enemyManager.AddEnemy(male);
		}

		LaurelButton toucher = Linker.Get<HomeScreen>().toucher;
		// The toucher stays disabled until DefeatStart turns it back on after the delay.
		toucher.enabled = false;
		StartCoroutine ("ShowDefeatDialog");
    }
    
    IEnumerator ShowDefeatDialog()
    {
		yield return new WaitForSeconds(1.0f);
		BoardStoryControl boardStoryControl = new BoardStoryControl();
		boardStoryControl.startFlag = true;
		DefeatStart();
    }
    
	private void DefeatStart()
	{
		LaurelButton toucher = Linker.Get<HomeScreen>().toucher;
		toucher.enabled = true;
		this.OnNext();
	}
    
	public void OnExit()
	{
		this.SetLockButtons(false);
		_tutorialArrow.Hide();
		_tutorialArrow.chaser.chasable = null;
	}

    private void OnNext()
    {
        this.tutorialManager.Complete();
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
