using System;
using UnityEngine;

/// <summary>
/// Tells listeners when an in-app purchase starts and ends.
/// </summary>
public class IAPTransaction : MonoBehaviour
{
    public event EventHandler<IAPTransactionEventArgs> onPurchasing;

    public event EventHandler onPurchasingEnd;

    /// <summary>
    /// Raises onPurchasing (a purchase starts) or onPurchasingEnd (billing has answered) on the scene's
    /// IAPTransaction; nothing when the scene holds none.
    /// </summary>
    public static void Raise(bool purchasing)
    {
        var t = Linker.Get<IAPTransaction>();
        if (t == null) return;
        if (purchasing) { if (t.onPurchasing != null) t.onPurchasing(t, new IAPTransactionEventArgs()); }
        else if (t.onPurchasingEnd != null) t.onPurchasingEnd(t, EventArgs.Empty);
    }
}
