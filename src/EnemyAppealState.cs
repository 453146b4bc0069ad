/*
 * While the Appeal state is enabled it shows Stand and turns each shot target's FieldItemGomi to
 * its ground state. After two seconds it sends appeal_complete once, and Enemy answers that by
 * going Idle.
 */
using UnityEngine;

public class EnemyAppealState : MonoBehaviour
{
	private Enemy _enemy;
	private CountDownTimer _appealFinishTimer;

	void Awake()
	{
		_enemy = this.GetComponentInParent<Enemy>();
	}

	void OnEnable()
	{
		_enemy.PlayAnimation("Stand");
		_enemy.shooter.onFinish += OnFinishShoot;

		//  時間経過
		_appealFinishTimer = CountDownTimer.StartNew(2.0f, () => Time.time);
	}


	void OnDisable()
	{
		// Unsubscribing keeps handlers from piling up across re-enables.
		_enemy.shooter.onFinish -= OnFinishShoot;
	}

	private void OnFinishShoot(object sender, Shooter.ShootEventArgs args)
	{
		FieldItemGomi gomi = args.target.GetComponent<FieldItemGomi>();
		gomi.StateGround();
	}


	void Update()
	{
		if(_appealFinishTimer != null && _appealFinishTimer.isZero)
		{
			_appealFinishTimer = null;
			_enemy.CharacterMessage("appeal_complete");
		}
	}
}
