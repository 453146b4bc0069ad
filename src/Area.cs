/*
 * Picks random points inside the collider's world bounding box on x and y, with a caller-given z,
 * and returns Vector3.zero when Awake found no collider.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Area : MonoBehaviour
{
		private Collider _collider;

		private void Awake ()
		{
				_collider = collider;
		}

		public Vector3 GetRandomPoint (float z = 0)
		{
				if (_collider != null) {
						float x = Random.Range (_collider.bounds.min.x, _collider.bounds.max.x);
						float y = Random.Range (_collider.bounds.min.y, _collider.bounds.max.y);
						return new Vector3 (x, y, z);
				} else {
						return Vector3.zero;
				}
		}
}
