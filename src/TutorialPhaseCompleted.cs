/*
 * Final phase, reached through id 10000. On Start it re-enables the colliders of objects tagged
 * menuButton and hides the arrow. It then calls GoNext, which finds no higher phase and ends the
 * tutorial, returns to Home and starts timed enemy spawning.
 */
using UnityEngine;

public class TutorialPhaseCompleted : MonoBehaviour, ITutorialPhase
{
	public GameObject[] menuButton;

	public static readonly int ID = 10000;
	public int id { get { return ID; } }

	private TutorialManager tutorialManager { get { return Linker.Get<TutorialManager>(); } }
	
	void Start()
	{
		//チュートリアル終了時に画面下のメニューバーのButtonのタッチを有効化
		menuButton = GameObject.FindGameObjectsWithTag("menuButton");
		foreach(GameObject button in menuButton)
		{
			button.GetComponent<BoxCollider>().enabled = true;
		}
		Linker.Get<TutorialArrow>().Hide();
		tutorialManager.GoNext();
		Linker.Get<ScreenRoot>().TryChangeScreen("Home", null);
		EnemyManager e = Linker.Get<EnemyManager>();
		e.StartAddEnemyByTime();
	}
}
