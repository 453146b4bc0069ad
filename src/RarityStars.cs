/*
 * Draws a grid row of max star prefabs, each set to state True when its index is below rarity and
 * False otherwise, scaled to 0.8.
 */
using UnityEngine;

public class RarityStars : MonoBehaviour
{
	/*****************************************
	 * Publics
	 */
	public GameObject starPrefab;
	public UIGrid grid;
	
	/*****************************************
	 * Public functions
	 */
	
	public void Initialize(int rarity, int max) {
		Clear();
		
		// Example: rarity 3 and max 5 give three True stars, then two False.
		for (int i = 0; i < max; ++i) {
			GameObject star = Instantiate(starPrefab) as GameObject;
			StateManager stateManager = star.GetComponent<StateManager>();
			stateManager.ChangeState((i < rarity) ? "True" : "False");
			grid.AddChild(star.transform);
			star.transform.localScale = Vector3.one * 0.8f;
		}
		
		grid.Reposition();
	}
	
	void Clear() {
		var children = grid.GetChildList();
		for (int i = children.Count - 1; 0 <= i; --i) {
			var child = children[i];
			grid.RemoveChild(child);
			child.parent = null;
			Destroy(child.gameObject);
		}
	}
}
