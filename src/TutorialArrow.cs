/*
 * Controls a tutorial arrow: Awake hides it, turns off circling and adds a Chaser; Show, Hide,
 * SetPosition and CircleMove then drive it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArrow : MonoBehaviour {
	public Transform body;

	[SerializeField] private CircleMove _circleMove;

	private Chaser _chaser;
	public Chaser chaser
	{
		get
		{
			return _chaser;
		}
	}

	private static float _speed = 10f;

	private void Awake()
	{
		Hide ();
		CircleMove(false);

		_chaser = gameObject.AddComponent<Chaser>();
		// Base speed 10 times the scale rate, so a rate of 2 gives 20.
		_chaser.speed = _speed * ViewHelper.scaleRate;
	}

	public void Show()
	{
		body.gameObject.SetActive (true);
	}

	public void Hide()
	{
		if (null == body) {
			return;
		}
		body.gameObject.SetActive (false);
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void CircleMove(bool active)
	{
		_circleMove.enabled = active;
	}
}
