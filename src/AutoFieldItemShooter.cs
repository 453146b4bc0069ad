/*
 * Launches a field item on a fixed interval from a randomly chosen shoot area using the attached
 * FieldItemShooter. The component stays disabled until AutoShootStart runs. After that, each
 * Update checks the countdown, shoots once and restarts the timer, so the cycle repeats every
 * interval seconds. A shot is skipped while any treasure chest is on the field. When the
 * treasureChestRate roll hits, null is passed to the shooter instead of a new item.
 */
using System;
using System.Linq;
using UnityEngine;

public class AutoFieldItemShooter : MonoBehaviour
{
	public FieldItemShooter	fieldItemShooter;

	public Area[] shootTargetAreas;
	public Area[] shootAreas;

	private CountDownTimer	_timer = new CountDownTimer( () => Time.time );
	private float _interval;
	private float _treasureChestRate;

	void Awake()
	{
		// Keeps Update from polling the timer before AutoShootStart has started it.
		enabled = false;
	}

	public float interval
	{
		get { return _interval; }
		set { _interval = value; }
	}

	public float treasureChestRate
	{
		get { return _treasureChestRate; }
		set { _treasureChestRate = value; }
	}

	public void AutoShootStart()
	{
		_interval = interval;
		_timer = CountDownTimer.StartNew( interval, () => Time.time );
		enabled = true;
	}

	void Update()
	{
		if (_timer.isZero) { Shoot(); AutoShootStart(); }
	}

	private void Shoot()
	{
		if (0 < Linker.Get<FieldItems>().GetTreasureChestCount()) return;

		var shootTargetArea = SelectShootTargetArea();
		var shootArea = SelectShootArea();
		var item = CreateFieldItem(shootTargetArea);

		var accel    = Vector3.zero;
		fieldItemShooter.ShootBounce(item, shootArea.GetRandomPoint(), accel);

		Audios.Play("SE Throw");
	}

	private void Shoot(FieldItem item)
	{
	}

	private Vector3 CalcShootTargetPosition(Bounds avoidBounds)
	{
		// Widens the avoided box by 50 along z only and keeps its center, so a size of (10,10,10)
		// becomes (10,10,60). Random points are drawn until one falls outside it.
		var avoidBoundExtends = avoidBounds.size + new Vector3(0, 0, 50);
		var extended = new Bounds(avoidBounds.center, avoidBoundExtends);
		var area = SelectShootTargetArea();

		while (true)
		{
			var shootTargetPosition = area.GetRandomPoint();
			if (extended.Contains(shootTargetPosition)) continue;
			return shootTargetPosition;
		}
	}

	private FieldItem CreateFieldItem(Area area)
	{
		// The rate is a percentage: 25 makes about one call in four return null.
		var hitTreasureChest = UnityEngine.Random.Range(0f, 100f) < treasureChestRate;
		if (hitTreasureChest) return null;

		return Linker.Get<FieldItems>().NewGomi(area.transform.parent);
	}

	private Area SelectShootTargetArea()
	{
		return new Lottery().ChooseOne(shootTargetAreas);
	}

	private Area SelectShootArea()
	{
		return new Lottery().ChooseOne(shootAreas);
	}

}
