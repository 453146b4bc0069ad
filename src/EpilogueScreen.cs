/*
 * Close raises onFinish only after the typewriter has finished, and the flag is cleared each time
 * the object is enabled.
 */
using System;
using UnityEngine;

public class EpilogueScreen : MonoBehaviour
{
	public LabelTypewriter labelTypewriter;
	public event Action onFinish = () => {};

	private bool _typewriterFinish;

	private void OnEnable()
	{
		labelTypewriter.onFinish += OnFinish;
		_typewriterFinish = false;
	}

	private void OnDisable()
	{
		labelTypewriter.onFinish -= OnFinish;
	}

	private void OnFinish(object sender, EventArgs args)
	{
		_typewriterFinish = true;
	}

	public void Close()
	{
		if (!_typewriterFinish) return;
		onFinish();
	}
}
