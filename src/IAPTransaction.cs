using System;
using UnityEngine;

/// <summary>
/// Tells listeners when an in-app purchase starts and ends.
/// </summary>
public class IAPTransaction : MonoBehaviour
{
    public event EventHandler<IAPTransactionEventArgs> onPurchasing;

    public event EventHandler onPurchasingEnd;
}
