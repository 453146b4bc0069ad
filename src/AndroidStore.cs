/*
 * Connects the game to Android in-app billing and turns completed purchases into granted items.
 * Start registers the product ids and loads the store. Each billing callback then unhooks itself,
 * hooks the next stage and starts it: setup leads to product details, and product details lead to
 * live purchase and consume events and the ready state. Before a product is applied and saved, it
 * is marked unpurchasable in the shared CountModel. The mark is cleared once consumption succeeds,
 * so a purchase seen twice before it is consumed is applied only once, and Models.Save keeps the
 * mark across restarts.
 */
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;

public class AndroidStore : MonoBehaviour, IStore
{
		private class Product : IStoreProduct
		{
				GoogleProductTemplate _baseProduct;

				public Product (GoogleProductTemplate baseProduct)
				{
						_baseProduct = baseProduct;
				}

				public string id { get { return _baseProduct.SKU; } }

				public string title {
						get {
								// Strips every parenthesised run, matched lazily, so "Gold (My
								// Game)" becomes "Gold " with the trailing space kept.
								Regex regex = new Regex (@"\(.+?\)");
								return regex.Replace (_baseProduct.title, string.Empty);
						}
				}

				public string description { get { return _baseProduct.description; } }

				public string price { get { return _baseProduct.price; } }

				public void Buy ()
				{
						// Refuses while an earlier purchase of this SKU is applied but not yet
						// consumed; Raise(true) here is paired with Raise(false) in
						// OnProductPurchased.
						if (!AndroidStore.IsPurchasable (id)) {
								return;
						}
						IAPTransaction.Raise (true);
						iapManager.purchase (id);
				}

				public override string ToString ()
				{
						return string.Format ("id={0},title={1},desc={2},price={3}", id, title, description, price);
				}
		}

		/// <summary>
		/// Static so the nested Product can read the flag; assigned in Awake.
		/// </summary>
		private static CountModel _countModel;

		public string[] productIds;

		private bool _ready;
		public bool ready { get { return _ready; } }

		public IStoreProduct GetProduct (string id)
		{
				var product = iapManager.inventory.GetProductDetails (id);
				return new Product (product);
		}

		public void RefreshProducts ()
		{
		}

		private static AndroidInAppPurchaseManager iapManager { get { return AndroidInAppPurchaseManager.instance; } }

		private void Awake ()
		{
				_countModel = Models.Get<CountModel> ();
		}

		private void Start ()
		{
				if (productIds != null) {
						AndroidNativeSettings.Instance.InAppProducts.AddRange (productIds);
				}
				AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingSetupFinished;
				iapManager.loadStore ();
		}

		private void OnApplicationPause (bool paused)
		{
				// On resume after setup, rescans the inventory for purchases that are owned but
				// not yet consumed.
				if ((!paused) && _ready) {
						ApplyAllPurchasedProducts ();
				}
		}

		private void OnBillingSetupFinished (BillingResult result)
		{
				AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingSetupFinished;
				AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinished;
				iapManager.retrieveProducDetails ();
		}

		private void OnRetriveProductsFinished (BillingResult result)
		{
				AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinished;
				AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
				AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
				_ready = true;
				ApplyAllPurchasedProducts ();
		}

		private void OnProductPurchased (BillingResult result)
		{
				IAPTransaction.Raise (false);
				if (!result.isSuccess) {
						return;
				}
				var purchase = result.purchase;
				ApplyPurchasedProduct (purchase.SKU);
				iapManager.consume (purchase.SKU);
		}

		private static void SetPurchasable (string sku, bool yes)
		{
				// A count of 1 means applied but not yet consumed, and 0 means free to buy.
				_countModel.Select ("android_store/unpurchasable/" + sku).count = yes ? 0 : 1;
		}

		private static bool IsPurchasable (string sku)
		{
				return _countModel.Select ("android_store/unpurchasable/" + sku).count == 0;
		}

		private void OnProductConsumed (BillingResult result)
		{
				if (!result.isSuccess) {
						return;
				}
				var purchase = result.purchase;
				SetPurchasable (purchase.SKU, true);
				Models.Save ();
		}

		private void ApplyAllPurchasedProducts ()
		{
				// Each owned product is applied and then consumed; ApplyPurchasedProduct skips ids
				// already marked, so repeated rescans do not grant twice.
				foreach (var id in productIds) {
						if (iapManager.inventory.IsProductPurchased (id)) {
								ApplyPurchasedProduct (id);
								iapManager.consume (id);
						}
				}
		}

		private void ApplyPurchasedProduct (string id)
		{
				if (!IsPurchasable (id)) {
						return;
				}
				SetPurchasable (id, false);
				Linker.Get<PurchaseProducts> ().Apply (id);
				Models.Save ();
		}
}
