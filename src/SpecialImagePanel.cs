/*
 * Shows a staff member's special image, loaded from Resources by the metadata name, and replays
 * the show tweens from the start; Close hides the panel and drops the texture.
 */
using UnityEngine;

public class SpecialImagePanel : MonoBehaviour
{
	/*****************************************
	 * Publics
	 */

	public UITexture image;

	public UITweener[] showTweens;
	
	
	/*****************************************
	 * Public functions
	 */
	public void Initialize(StaffMetadata metadata)
	{
		string path = "Collection/Special Images/" + metadata.name;
		image.mainTexture = Resources.Load<Texture2D>(path);
		image.MakePixelPerfect();
		
		gameObject.SetActive(true);
		
		foreach (UITweener tween in showTweens)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
		image.mainTexture = null;
	}
}
