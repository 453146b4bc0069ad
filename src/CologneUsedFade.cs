/*
 * Fades the alpha object from 1 to 0 over three seconds, then destroys this game object when that
 * fade finishes.
 */
using UnityEngine;

public class CologneUsedFade : MonoBehaviour {

	[SerializeField]
	private GameObject alpha;

	public void ContinueFade()
	{
		TweenAlpha _alpha = alpha.GetComponent<TweenAlpha>();
		
		// Removing ContinueFade stops the finished fade from calling it again if it had been
		// registered there.
		EventDelegate.Remove(_alpha.onFinished, ContinueFade);
		
		EventDelegate.Add(_alpha.onFinished, DestroyFade);
		
		_alpha.from = 1.0f;
		
		_alpha.to = 0.0f;

		_alpha.duration = 3.0f;
		
		_alpha.ResetToBeginning();
		
		_alpha.PlayForward();
	}

	public void DestroyFade()
	{
		Object.Destroy(gameObject);
	}
}
