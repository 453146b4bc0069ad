using UnityEngine;
using System.Collections;

public class EnemyWalkState : MonoBehaviour, IState
{
	private Enemy _enemy;

	private float _speed = 8.0f;

	void Awake()
	{
		_enemy = this.GetComponentInParent<Enemy>();
	}

	/// <summary>
	/// Walks to a random point of the movable area, picked as EnemyEnterState picks it; arriving
	/// there tells the enemy "walk_complete".
	/// </summary>
	public void OnEnter(Hashtable parameters)
	{
		_enemy.chaser.onReachedWithTarget += OnReachTarget;
		_enemy.chaser.speed = _speed * ViewHelper.scaleRate;

		Vector3 to = _enemy.movableArea.GetRandomPoint() + _enemy.movableArea.transform.TransformPoint(new Vector3(0, 0, -5));
		_enemy.chaser.Chase(to);

		_enemy.PlayAnimation("Walk");
	}

	private void OnReachTarget(IChasable chasable)
	{
		_enemy.CharacterMessage("walk_complete");
	}

	public void OnExit()
	{
		_enemy.chaser.onReachedWithTarget -= OnReachTarget;
		_enemy.chaser.Abort();
	}
}
