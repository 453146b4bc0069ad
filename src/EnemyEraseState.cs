/*
 * When the Erase state is enabled it finds its Enemy and destroys the enemy's whole object two
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class EnemyEraseState : MonoBehaviour
{
	private Enemy _enemy;
	
	void OnEnable()
	{
		_enemy = this.GetComponentInParent<Enemy>();

		StartCoroutine("KillEnemy");
	}

	IEnumerator KillEnemy()
	{
		yield return new WaitForSeconds(2f);
		Destroy(_enemy.gameObject);
	}
	
	void OnFinishShoot(object sender, Shooter.ShootEventArgs args)
	{
		FieldItemGomi gomi = args.target.GetComponent<FieldItemGomi>();
		gomi.StateGround();
	}

	void OnDisable()
	{
	}
}
