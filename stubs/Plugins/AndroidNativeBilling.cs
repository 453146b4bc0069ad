// Stand-in for the Android native plug-in's in-app billing: setup and product details succeed, a purchase answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidNativeSettings
{
    public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();
    public List<string> InAppProducts = new List<string>();
}

public class GoogleProductTemplate
{
    public string SKU, title, description, price;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public readonly bool isSuccess;
    public readonly GooglePurchaseTemplate purchase;
    public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase = null) { this.isSuccess = isSuccess; this.purchase = purchase; }
}

public class AndroidInventory
{
    internal readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    internal readonly List<string> owned = new List<string>();
    public GoogleProductTemplate GetProductDetails(string sku) { return products.Find(p => p.SKU == sku); }
    public bool IsProductPurchased(string sku) { return owned.Contains(sku); }
}

/// <summary>Events fire at once, inside the call. Nothing is paid unless a test sets payForTests.</summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    /// <summary>For tests only: when true a purchase succeeds and the item is owned until consumed.</summary>
    public static bool payForTests;
    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased, ActionProductConsumed;
    public readonly AndroidInventory inventory = new AndroidInventory();

    public void loadStore()
    {
        Debug.Log("Billing: setup finished");
        if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(new BillingResult(true));
    }

    public void retrieveProducDetails()
    {
        foreach (var sku in AndroidNativeSettings.Instance.InAppProducts)
            if (inventory.GetProductDetails(sku) == null) inventory.products.Add(new GoogleProductTemplate { SKU = sku, title = sku, description = "", price = "" });
        Debug.Log("Billing: product details for " + inventory.products.Count + " products");
        if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(new BillingResult(true));
    }

    public void purchase(string sku)
    {
        bool paid = payForTests && inventory.GetProductDetails(sku) != null;
        if (paid) inventory.owned.Add(sku);
        Debug.Log("Billing: purchase " + sku + (paid ? " paid (test switch)" : " unpaid"));
        if (ActionProductPurchased != null) ActionProductPurchased(new BillingResult(paid, paid ? new GooglePurchaseTemplate { SKU = sku } : null));
    }

    public void consume(string sku)
    {
        bool ok = inventory.owned.Remove(sku);
        Debug.Log("Billing: consume " + sku + (ok ? "" : " failed (not owned)"));
        if (ActionProductConsumed != null) ActionProductConsumed(new BillingResult(ok, ok ? new GooglePurchaseTemplate { SKU = sku } : null));
    }

    // The manager lives as long as the simulated app run; a reset of the engine ends the run and its listeners.
    void OnDestroy() { ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = null; }
}
