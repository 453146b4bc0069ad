/*
 * Enemy idle state: entering it plays Idle and starts a Time.time countdown that Update polls
 * until it runs out.
 */
using UnityEngine;
using System.Collections;

public class EnemyIdleState : MonoBehaviour, IState
{
	public float idleSeconds = 3f;

	private Enemy _enemy;
	private CountDownTimer _idleFinishTimer;

	void Awake()
	{
		_enemy = this.GetComponentInParent<Enemy>();
	}

	/// <summary>
	/// Stands for idleSeconds, then tells the enemy "idle_complete".
	/// </summary>
	public void OnEnter(Hashtable parameters)
	{
		_enemy.PlayAnimation("Idle");
		_idleFinishTimer = CountDownTimer.StartNew(idleSeconds, () => Time.time);
	}

	void Update()
	{
		if(_idleFinishTimer != null && _idleFinishTimer.isZero)
		{
			// Cleared before the message so idle_complete is sent only once per OnEnter.
			_idleFinishTimer = null;
			_enemy.CharacterMessage("idle_complete");
		}
	}

	public void OnExit()
	{
	}
}
