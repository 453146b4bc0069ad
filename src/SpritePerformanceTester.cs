/*
 * Spawns copies of a prefab under this object at random points in _area until the measured fps
 * falls to minFpsForInterrupt or below, counting each spawn. Each start destroys earlier children
 * and restarts the coroutine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class SpritePerformanceTester : MonoBehaviour
{
	public event System.Action onDone = ()=>{};

	[HideInInspector] public string state;
	[HideInInspector] public int count;
	[HideInInspector] public FPS	fps;
	[HideInInspector] public float	minFpsForInterrupt = 30;

	public Area _area;

	private void Awake()
	{
		fps = gameObject.AddComponent<FPS>();
		fps.enabled = false;
	}

	public void Interrupt()
	{
		// Stopping by name skips the coroutine's ending, so fps stays enabled, " Done." isn't
		// appended and onDone doesn't fire.
		StopCoroutine("_InfiniteInstantiate");
		Debug.Log(string.Format( "INTERRUPT: count={0}\n", count ));
	}

	public void InfiniteInstantiate(GameObject prefab)
	{
		if (prefab == null)
		{
			state = "can't start. prefab is null";
			return;
		}

		StopCoroutine("_InfiniteInstantiate");

		count = 0;
		var destroyTargets = transform.Cast<Transform>().ToArray();
		for (var i = destroyTargets.Length - 1; 0 <= i; i--)
		{
			Destroy(destroyTargets[i].gameObject);
		}
		StartCoroutine("_InfiniteInstantiate", prefab);
	}

	private IEnumerator _InfiniteInstantiate(GameObject prefab)
	{
		fps.enabled = true;

		var stateBuff = state;
		state += "please wait...";
		// Lets the FPS component measure for a second before the loop reads it.
		yield return new WaitForSeconds(1);
		state = stateBuff;
		while (fps.fps > minFpsForInterrupt)
		{
			// At most one spawn per wait, which is at least 0.01 seconds.
			yield return new WaitForSeconds(0.01f);

			var go = Instantiate(prefab) as GameObject;
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			go.transform.position = _area.GetRandomPoint();
			count++;
		}

		fps.enabled = false;
		state += " Done.";
		onDone();
	}
}
