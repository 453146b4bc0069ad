/*
 * Rebuilds a scrollable NGUI grid of collection items for one character type. It clears the
 * existing children, then instantiates the type's item prefab for each assignable character in
 * order. It pads the grid with empty objects up to one full row and resets the scroll.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class CollectionGrid : MonoBehaviour
{
	/*****************************************
	 * Privates
	 */
	private UIGrid _grid;
	private UIScrollView _scroll;


	/*****************************************
	 * Private functions
	 */
      void Awake()
	{
		_grid = GetComponentInChildren<UIGrid>();
		_scroll = GetComponentInChildren<UIScrollView>();
	}

		
	/*****************************************
	 * Public functions
	 */
	public void Initialize(string type) {
		Clear();
		
		List<CharacterMetadata> list = Metadatas.SeekAssignables<CharacterMetadata>()
			.Where(md => md.type == type)
				.OrderBy(md => md.order)
				.ToList();
		
		var prefab = GetItemPrefab(type);
		foreach (CharacterMetadata metadata in list) {
			// Entries with order 0 are left out of the grid.
			if(metadata.order == 0){
				continue;
			}

			var child = (Instantiate(prefab) as GameObject).transform;
			var gridItem = child.GetComponent<CollectionGridItem>();
			gridItem.Initialize(metadata);
			_grid.AddChild(child);
			child.localScale = Vector3.one;
		}
		//追加
		//スクロールビュー内グリッドの、表示可能数を下回る場合にダミーオブジェクトで追加することにより
		//スクロールの不具合が消える
		while (_grid.GetChildList().Count < _grid.maxPerLine) {			
			GameObject obj = new GameObject("Fill");
			var child = obj.transform;
			_grid.AddChild(child);
			child.localScale = Vector3.one;
		}
		_scroll.ResetPosition();
	}
	
	private GameObject GetItemPrefab(string type) {
		return Resources.Load<GameObject>("Collection/Collection Item " + type);
	}
	
	void Clear() {
		var children = _grid.GetChildList();
		// Children are removed from the end, so each removal does not shift the indices still to
		// visit.
		for (int i = children.Count - 1; 0 <= i; --i) {
			var child = children[i];
			_grid.RemoveChild(child);
			child.parent = transform;
			Destroy(child.gameObject);
		}
		
		_scroll.ResetPosition();
	}
}
