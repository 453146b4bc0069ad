/*
 * Switches the store state to Android and gives the returned object's AndroidStore the product ids
 * from Constants.
 */
using UnityEngine;
using System.Linq;

public class StoreInitializer : MonoBehaviour
{
		public StateManager store;

		private void Start ()
		{
				GameObject storeObject = store.ChangeState ("Android", null);
				AndroidStore androidStore = storeObject.GetComponent<AndroidStore> ();
				androidStore.productIds = Constants.Purchase.productIds.ToArray ();
		}
}
