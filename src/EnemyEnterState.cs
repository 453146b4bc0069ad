/*
 * In the Enter state the enemy walks toward a random point in its movable area. It sends entering
 * once when its world x comes within the area's half-width, and complete_enter when the chaser
 * reaches the target.
 */
using UnityEngine;
using System.Collections;

public class EnemyEnterState : MonoBehaviour, IState
{
	private Enemy _enemy;
	private Transform _enemyTransform;
	private bool _isMessagedEnter;
	private Bounds _movableAreaBounds;


	private float _speed = 8.0f;
		
	public void OnEnter(Hashtable parameters)
	{
		_isMessagedEnter = false;
		
		_enemy = parameters["enemy"] as Enemy;
		_enemyTransform = _enemy.transform;
		_movableAreaBounds = _enemy.movableArea.collider.bounds;
		_enemy.chaser.onReachedWithTarget += OnReachTarget;
		_enemy.chaser.speed = _speed * ViewHelper.scaleRate;
		
		// The area's random point is offset by the world position of the area's local point (0, 0,
		// -5).
		Vector3 to = _enemy.movableArea.GetRandomPoint() + _enemy.movableArea.transform.TransformPoint(new Vector3(0, 0, -5));
		_enemy.chaser.Chase(to);
		
		_enemy.PlayAnimation("Walk");
	}
	

	
	void Update()
	{
		float positionX = Mathf.Abs(_enemyTransform.position.x);
		
		if(_isMessagedEnter == false)
		{
			if(positionX <= _movableAreaBounds.extents.x)
			{
				_enemy.CharacterMessage("entering");
				_isMessagedEnter = true;
			}
		}
	}
	
	private void OnReachTarget(IChasable chasable)
	{
		_enemy.CharacterMessage("complete_enter");
	}
	

	
	public void OnExit()
	{
		_enemy.chaser.onReachedWithTarget -= OnReachTarget;
		// Unsubscribing and aborting keep this chase from driving a later state.
		_enemy.chaser.Abort();

	}
}
