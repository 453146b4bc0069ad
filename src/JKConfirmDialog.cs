/*
 * Opens the cologne flow: if the inventory's enemy booster count is not zero it shows a confirm
 * dialog to use one, otherwise it shows a purchase dialog for the booster product. The purchase
 * store is fetched in Awake, so CreateCologneDialog must not run before Awake.
 */
using UnityEngine;

public class JKConfirmDialog : MonoBehaviour {

	[SerializeField] private GameObject ConfirmDialog;

	private PurchaseProducts _purchaseProducts;

    static bool CologneDialog = false;

	void Awake () {
		_purchaseProducts = Linker.Get<PurchaseProducts>();
	}

    public void CreateCologneDialog()
    {
        if (Linker.Get<Inventory>().enemyBooster.count != 0)
        {
            // The prefab is loaded from Resources only when none was assigned in the inspector,
            // and is then kept in the field.
            if (this.ConfirmDialog == null)
            {
                this.ConfirmDialog = Resources.Load("Dialogs/CologneConfirm Dialog") as GameObject;
            }
            GameObject dialog = Instantiate(this.ConfirmDialog) as GameObject;
            dialog.GetComponent<UIPanel>().depth = 10002;
            dialog.transform.parent = GameObject.FindGameObjectWithTag("AppDialog").transform;
            dialog.transform.localPosition = Vector3.zero;
            dialog.transform.localScale = Vector3.one;
            return;
        }
        CreateBuyCologneDialog();

    }



    void CreateBuyCologneDialog()
    {
        // Title, description and price shown in the dialog all come from the store's product
        // entry.
        IStoreProduct product = _purchaseProducts.store.GetProduct("com.miveno.girlsschool.iaps.booster1");

        PurchaseItemDialog dialog = Linker.Get<AppDialogs>().root.Show<PurchaseItemDialog>("Purchase Item Dialog", false);
		dialog.title    = product.title;
		dialog.body     = product.description;
		dialog.price    = product.price;
		dialog.yes = Localization.Get("STATUS_WINDOW_ITEM_INFORMATION_YES");
		dialog.no = Localization.Get("STATUS_WINDOW_ITEM_INFORMATION_NO");

		// Both answers close the dialog; only yes calls Buy.
		dialog.onSelect += (yes) => {
			if (yes) {
				product.Buy();
				dialog.Close();
			} else {
				dialog.Close();
			}
		};
    }

}
