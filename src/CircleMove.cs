/*
 * Moves the target around center on a circle of radius r in the x-y plane and keeps its z. The
 * angle drops by speed radians per second, so one lap takes about 6.28 seconds.
 */
using UnityEngine;

public class CircleMove : MonoBehaviour 
{
	public Transform target;
	public Vector3 center;
	public float r = 0.5f; // 回転の半径
	private float speed = 1f; // 回転速度
	private float _t;
	
	void Awake()
	{
		if(target == null)
			target = this.transform;
	}
	
	void Update () 
	{
		var current = _t % (2 * Mathf.PI);
		var x = center.x + r * Mathf.Cos(current);
		var y = center.y + r * Mathf.Sin(current);
		target.position = new Vector3(x, y, target.position.z);
		
		_t += -speed * Time.deltaTime; //逆回転
	}
}
