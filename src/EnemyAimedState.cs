/*
 * On entry to the Aimed state it shows the Stand animation, and on exit it destroys the reticle
 * object, if one exists, and clears the reference.
 */
using UnityEngine;
using System.Collections;

public class EnemyAimedState : MonoBehaviour, IState
{
	private Enemy _enemy;
	
	private GameObject _reticle;

	void Awake()
	{
		_enemy = this.GetComponentInParent<Enemy>();
	}

	public void OnEnter(Hashtable parameter)
	{
		_enemy.PlayAnimation("Stand");
	}

	IEnumerator ActionStart()
	{
		yield return new WaitForSeconds(0.3f);
		_enemy.PlayAnimation("Damage");
	}

	public void OnExit()
	{
		if(_reticle)
		{
			Destroy(_reticle);
			_reticle = null;
		}
	}
}
