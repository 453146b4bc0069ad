/*
 * The Go Away state plays the looping Windy animation, then erases the enemy once, on the first
 * frame its zero-length timer reads zero.
 */
using UnityEngine;

public class EnemyGoAwayState : MonoBehaviour
{
	private Enemy _enemy;
	private CountDownTimer _timer;

	private float falseTimeCount;

	void Start()
	{
		_enemy = this.GetComponentInParent<Enemy>();
		_enemy.PlayAnimation("Windy");
		_timer = CountDownTimer.StartNew(0f, () => Time.time);
	}

	void Update()
	{
		if(_timer != null && _timer.isZero)
		{
			_enemy.Erase();
			
			_timer = null;
		}
	}
	
	void OnDisable()
	{
	}
}
