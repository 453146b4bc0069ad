/*
 * Placeholder store that never becomes ready and returns no products.
 */
using UnityEngine;

public class IOSStore : MonoBehaviour, IStore
{
		public bool ready { get { return false; } }

		public IStoreProduct GetProduct (string id)
		{
				return null;
		}

		public void RefreshProducts ()
		{
		}
}
